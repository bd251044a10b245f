/*
 * Lookup tables of sine and cosine for whole degrees 0 to 359, where the index is the angle. For
 * example, SenArray[90] holds sin(π/2) = 1.
 */
using UnityEngine;

public class TablaSenoCoseno
{
    static bool hasInstanced = false;
    public static float[] SenArray;
    public static float[] CosArray;
    /// <summary>
    /// The arrays stay null until this is first called. The flag turns later calls into no-ops.
    /// </summary>
    public static void initSenCos()
    {
        if (!hasInstanced)
        {
            SenArray = new float[360];
            CosArray = new float[360];

            for (int i = 0; i < 360; i++)
            {
                SenArray[i] = Mathf.Sin(i * (Mathf.PI / 180));
                CosArray[i] = Mathf.Cos(i * (Mathf.PI / 180));
            }
            hasInstanced = true;
        }
    }
}
