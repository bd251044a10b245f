/*
 * Lets a Unity coroutine return a typed value or carry an exception. InternalRoutine steps the
 * wrapped enumerator by hand. The first yielded object whose exact type is T becomes the result,
 * and any exception is stored. Value then returns that result or rethrows the exception.
 */
using System.Collections;
using UnityEngine;

public class Coroutine<T>
{
    private T returnVal;
    private System.Exception e;

    public T Value
    {
        get
        {
            if (e != null)
                throw e;

            return this.returnVal;
        }
    }

    public IEnumerator InternalRoutine(IEnumerator coroutine)
    {
        while (true)
        {

            try
            {
                // MoveNext sits inside try so that the exception is captured. C# does not allow
                // yield inside a try that has a catch, which is why the yield comes after it.
                if (!coroutine.MoveNext())
                    yield break;
            }
            catch (System.Exception ex)
            {
                e = ex;
                yield break;
            }

            object yielded = coroutine.Current;
            // The exact type must match, so a subclass of T is passed on to Unity instead of
            // ending the routine.
            if (yielded != null && yielded.GetType() == typeof(T))
            {
                returnVal = (T)yielded;
                yield break;
            }

            yield return coroutine.Current;
        }
    }

    public Coroutine coroutine;
}
