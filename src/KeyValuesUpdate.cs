/*
 * Read-only message payload pairing a string key with any object, as sent through
 * MessageCenter.SendMessage.
 */
using UnityEngine;


public class KeyValuesUpdate
{
    private string _Key;
    private object _Values;

    public string Key { get { return _Key; } }
    public object Values { get { return _Values; } }

    public KeyValuesUpdate(string key, object Values)
    {
        this._Key = key;
        this._Values = Values;
    }
}
