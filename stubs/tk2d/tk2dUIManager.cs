// Stand-in for 2D Toolkit: the UI manager; only its switch that lets UI items take input.
using UnityEngine;

public class tk2dUIManager : MonoBehaviour
{
	private static tk2dUIManager instance;

	[SerializeField]
	private bool inputEnabled = true;

	public static tk2dUIManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<tk2dUIManager>();
			}
			return instance;
		}
	}

	public bool InputEnabled
	{
		get { return inputEnabled; }
		set { inputEnabled = value; }
	}
}
