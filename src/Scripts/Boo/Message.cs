using UnityEngine;

// Base of the game's messages: constructing one sends it on its channel (the Messenger delivers it later
// in the frame, after the subclass constructor has set its fields).
[System.Serializable]
public class Message
{
    public string channel;

    public Message(string channel)
    {
        this.channel = channel;
        if (Messenger.instance)
        {
            Messenger.instance.Send(this);
        }
        else
        {
            Debug.LogWarning("No Messenger: " + GetType().Name + " not sent");
        }
    }

    public virtual void Main()
    {
        return;
    }
}
