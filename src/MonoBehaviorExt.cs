/*
 * Extensions for MonoBehaviour and Transform. StartCoroutine<T> runs a Coroutine<T> wrapper on the
 * given object. Callers yield on its coroutine field, then read Value.
 */
using System.Collections;
using UnityEngine;

public static class MonoBehaviorExt
{
    public static Coroutine<T> StartCoroutine<T>(this MonoBehaviour obj, IEnumerator coroutine)
    {
        var coroutineObj = new Coroutine<T>();
        // Starts the wrapper routine rather than the raw enumerator, so the result and any
        // exception are captured.
        coroutineObj.coroutine = obj.StartCoroutine(coroutineObj.InternalRoutine(coroutine));
        return coroutineObj;
    }



    /// <summary>
    /// Returns the existing component of type T, or adds one when none is found.
    /// </summary>
    public static T GetOrAddComponent<T>(this Transform child) where T : Component
    {
        T result = child.GetComponent<T>();
        if (result == null)
        {
            result = child.gameObject.AddComponent<T>();
        }
        return result;
    }
}
