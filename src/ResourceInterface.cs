using UnityEngine;

public static class ResourceInterface
{
    /// <summary>
    /// Instantiates the prefab at Resources/path under parent; null where there is none.
    /// </summary>
    public static GameObject InstantiateGO(string path, Transform parent, bool worldPositionStays)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        if (prefab == null)
        {
            return null;
        }
        return Object.Instantiate(prefab, parent, worldPositionStays);
    }
}
