// Stand-in for the bl_SceneLoader asset-store package (a loading-screen scene loader): it loads
// the scene through SceneManager, with no loading screen of its own.
using UnityEngine;
using UnityEngine.SceneManagement;

public class bl_SceneLoader : MonoBehaviour
{
    public void LoadLevel(string sceneName)
    {
        SceneManager.LoadSceneAsync(sceneName);
    }
}

public static class bl_SceneLoaderUtils
{
    /// <summary>The scene's loader, or null where there is none.</summary>
    public static bl_SceneLoader GetLoader => Object.FindObjectOfType<bl_SceneLoader>();
}
