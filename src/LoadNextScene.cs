/*
 * Loads the referenced scene as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using E = Utils;
using Utils;

public class LoadNextScene : MonoBehaviour
{
    public SceneReference sceneToLoad;

    private void Start()
    {
        SceneManager.LoadScene(sceneToLoad);
    }
}
