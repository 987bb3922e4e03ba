using System.Collections.Generic;

/// <summary>
/// 消息中心: channels by name, each with any number of listeners called in the order added.
/// Game.LoadScene clears every listener before the scene swap.
/// </summary>
public static class MessageCenter
{
    public delegate void DelMessageDelivery(KeyValuesUpdate kv);

    private static Dictionary<string, DelMessageDelivery> _dicMessages = new Dictionary<string, DelMessageDelivery>();

    public static void AddMsgListener(string messageType, DelMessageDelivery handler)
    {
        if (!_dicMessages.ContainsKey(messageType))
        {
            _dicMessages.Add(messageType, null);
        }
        _dicMessages[messageType] += handler;
    }

    public static void RemoveMsgListener(string messageType, DelMessageDelivery handler)
    {
        if (_dicMessages.ContainsKey(messageType))
        {
            _dicMessages[messageType] -= handler;
        }
    }

    public static void RemoveAllMsgListener()
    {
        _dicMessages.Clear();
    }

    /// <summary>
    /// A message on a channel nobody listens to is dropped.
    /// </summary>
    public static void SendMessage(string messageType, KeyValuesUpdate kv)
    {
        DelMessageDelivery del;
        if (_dicMessages.TryGetValue(messageType, out del) && del != null)
        {
            del(kv);
        }
    }
}
