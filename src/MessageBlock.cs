/*
 * Shows a message that fades from opaque to transparent over lifetime seconds, then destroys its
 * own game object.
 */
using UnityEngine.UI;
using UnityEngine;

public class MessageBlock : MonoBehaviour
{
    public Text _text;
    public string message;
    public float lifetime;
    float curTime;
    Color clearColor;

    private void Start()
    {
        clearColor = _text.color;
        clearColor.a = 0f;
        _text.text = message;
    }

    private void LateUpdate()
    {
        // Alpha is 1 minus the elapsed fraction. With lifetime 2 and curTime 0.5, alpha is 0.75.
        clearColor.a = Mathf.PingPong(1 - (curTime / lifetime), 1f);
        _text.color = clearColor;
        curTime += Time.deltaTime;
        if (curTime > lifetime)
        {
            Destroy(gameObject);
        }
    }
}
