/*
 * On start, shows the loading object when the active scene is build index 1, then asks the scene
 * loader, if present, to load LoadingLevnew. RestartScene hides that object again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevel : MonoBehaviour
{
    public static int gameType;
    
    
    /// <summary>
    /// Static, so the value outlives scene loads.
    /// </summary>
    public static int levelIndex = 0;
    public GameObject loading;
    public AsyncOperation asyncOp;

    void Start()
    {
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            loading.SetActive(true);
        }

        if (bl_SceneLoaderUtils.GetLoader)
            bl_SceneLoaderUtils.GetLoader.LoadLevel("LoadingLevnew");
    }
    IEnumerator load()
    {
        yield return new WaitForSeconds(7);
    }

    public void OnDestroy()
    {
    }

    public void RestartScene()
    {
        loading.SetActive(false);
    }
}
