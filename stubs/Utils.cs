// Stand-in for the maker's Utils namespace: SceneReference, an inspector scene field that turns
// into the scene's name for SceneManager.LoadScene.
namespace Utils
{
    [System.Serializable]
    public class SceneReference
    {
        public string sceneName;
        public static implicit operator string(SceneReference scene) => scene.sceneName;
    }
}
