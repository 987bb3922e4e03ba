/*
 * Serializable list wrapper of string key/value pairs, so JSON data can be loaded into them.
 */
using System.Collections.Generic;
using UnityEngine;


//键值类.因为没法用json打开集合类，才这样做
[System.Serializable]
class KeyValuesInfo
{
	public List<KeyValuesNode> ConfigInfo;
}

//键值类.因为没法用json打开集合类，才这样做
[System.Serializable]
class KeyValuesNode
{
	public string Key;
	public string Value;
}
