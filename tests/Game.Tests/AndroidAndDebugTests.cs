/*
 * Checks that the prebuild command writes the given app id into a manifest meta-data value beside
 * the gradle dependency line. It also checks that LLSettingsBase lists gradle dependencies before
 * repositories, and that a second back press on the menu quits only when it comes soon enough.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AndroidAndDebugTests
{
	[Fact]
	public void PrebuildWritesTheAppIdIntoTheManifestBesideTheGradleDependencies()
	{
		using (GameSession session = new GameSession(fadeSplash: false))
		{
			string printed = session.Run("prebuild 1234567890");
			Assert.Contains("gradle Dependencies: compile 'com.google.android.gms:play-services-games:**GOOGLE**'", printed);
			Assert.Contains("manifest Application: <meta-data", printed);
			Assert.Contains("android:value=\"1234567890\"", printed);
		}
	}

	[Fact]
	public void PrebuildWithoutAnAppIdLeavesThePlaceholderEmpty()
	{
		using (GameSession session = new GameSession(fadeSplash: false))
		{
			// The earlier id 111 must not carry over, so a bare prebuild leaves the value empty.
			session.Run("prebuild 111");
			string printed = session.Run("prebuild");
			Assert.Contains("android:value=\"\"", printed);
			Assert.DoesNotContain("111", printed);
		}
	}

	[Fact]
	public void GradleElementsListDependenciesBeforeRepositories()
	{
		LLSettingsBase settings = new LLSettingsBase(new[] { "old" }, new string[0]);
		// The expected list has no "old", so this call replaces the dependencies given to the
		// constructor.
		settings.SetDependenciesStrings(new[] { "dep" }, new[] { "repo1", "repo2" });
		settings.SetupAndroidElements();
		Assert.Equal(
			new[] { "Dependencies dep", "Repositories repo1", "Repositories repo2" },
			settings.AndroidGradleElements.Select(e => e.Type + " " + e.Text));
	}

	/// <summary>
	/// A second press after 1 second quits, while one after 3 seconds does not.
	/// </summary>
	[Theory]
	[InlineData(1, true)]
	[InlineData(3, false)]
	public void SecondBackPressOnTheMenuQuitsOnlyWithinTwoSeconds(float pause, bool quits)
	{
		using (GameSession session = new GameSession())
		{
			session.Run("back", "wait " + pause, "back");
			Assert.Equal(quits, EngineLoop.QuitRequested);
		}
	}
}
