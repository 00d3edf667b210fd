using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queue of on-screen messages. Any script adds a text to message; each frame the queued texts
/// become MessageBlocks under messagePanel, which show them and fade them out.
/// </summary>
public class MessageArray : MonoBehaviour
{
    public static List<string> message = new List<string>();

    public MessageBlock messagePrefab;
    public Transform messagePanel;
    public float lifetime = 3f;

    void Update()
    {
        while (message.Count > 0)
        {
            MessageBlock block = Instantiate(messagePrefab, Vector3.zero, Quaternion.identity);
            block.message = message[0];
            block.lifetime = lifetime;
            block.transform.SetParent(messagePanel, false);
            message.RemoveAt(0);
        }
    }
}
