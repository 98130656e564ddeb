using UnityEngine;
using System.Collections;

// Delivers each Message to the listeners of its channel as SendMessage("_" + name without "Message", msg).
// Messages are queued and delivered in LateUpdate and again at the end of the frame (after OnGUI), or at
// once where a sender calls Deliver on the line after it needs its listeners to have run.
[System.Serializable]
[AddComponentMenu("Global/Messenger")]
public class Messenger : MonoBehaviour
{
    public static Messenger instance;

    public static Messenger use;

    private Hashtable listeners = new Hashtable();

    private ArrayList queue = new ArrayList();

    public void Awake()
    {
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        use = this;
        transform.parent = null;
        DontDestroyOnLoad(gameObject);
        StartCoroutine(DeliverAtEndOfFrame());
    }

    public void Listen(string channel, Component listener)
    {
        ArrayList list = (ArrayList)listeners[channel];
        if (list == null)
        {
            list = new ArrayList();
            listeners[channel] = list;
        }
        if (!list.Contains(listener))
        {
            list.Add(listener);
        }
    }

    public void Send(Message msg)
    {
        queue.Add(msg);
    }

    public void LateUpdate()
    {
        Deliver();
    }

    private IEnumerator DeliverAtEndOfFrame()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            Deliver();
        }
    }

    // Handlers may send more messages: they are delivered in this same pass.
    public void Deliver()
    {
        while (queue.Count > 0)
        {
            Message msg = (Message)queue[0];
            queue.RemoveAt(0);
            ArrayList list = (ArrayList)listeners[msg.channel];
            if (list == null)
            {
                continue;
            }
            string method = "_" + msg.GetType().Name.Substring("Message".Length);
            ArrayList reached = new ArrayList();
            foreach (Component listener in list.ToArray())
            {
                if (!listener)
                {
                    list.Remove(listener);
                }
                else if (!reached.Contains(listener.gameObject))
                {
                    // SendMessage reaches every script on the object: once per object.
                    reached.Add(listener.gameObject);
                    listener.SendMessage(method, msg, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
