/*
 * Maps press and release on its UI element to Hook.hooking, and on release also zeroes
 * Float.hookSpeed, which stops non-auto reeling.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HookHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public void OnPointerDown(PointerEventData eventData)
	{
        if (!Hook.hooking )
        {
			Hook.hooking = true;
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
        if (Hook.hooking)
        {
			Hook.hooking = false;
		}

		Float.hookSpeed = 0;
	}
}
