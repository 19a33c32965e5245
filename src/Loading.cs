/*
 * Switches to the Loading scene, whose Start builds the progress screen that loads NextScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    public static string NextScene = string.Empty;

    public static void EnterLoadingScene()
    {
        SceneManager.LoadScene("Loading");
    }

    void Start()
    {
        LoadingUIManager.ShowLoading();
    }

}
