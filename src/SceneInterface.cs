/*
 * Loads a scene by the name of its SceneID value.
 */
using UnityEngine.SceneManagement;

public enum SceneID
{
    Level2
}

public static class SceneInterface
{
    public static void LoadScene(SceneID scene)
    {
        SceneManager.LoadScene(scene.ToString());
    }
}
