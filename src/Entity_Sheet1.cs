/*
 * A Unity asset holding named sheets, each a list of parameters pairing an integer index with a
 * diff.
 */
using System.Collections.Generic;
using UnityEngine;

public class Entity_Sheet1 : ScriptableObject
{
	public List<Sheet> sheets = new List<Sheet>();

	// シート
	[System.Serializable]
	public class Sheet
	{
		public string name = string.Empty;
		public List<Param> list = new List<Param>();
	}

	// パラメータ
	[System.Serializable]
	public class Param
	{
		public int index;
		public int diff;
	}

}
