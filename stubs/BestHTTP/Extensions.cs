// Stand-in for BestHTTP: its string extensions.
namespace BestHTTP.Extensions
{
	public static class Extensions
	{
		public static int ToInt32(this string str)
		{
			int result;
			return int.TryParse(str, out result) ? result : 0;
		}
	}
}
