using UnityEngine;

public class TextFade : MonoBehaviour
{
    public float _alpha;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps the current colour and overwrites only alpha each frame, so _alpha drives the
        // fade.
        gameObject.GetComponent<TextMesh>().color = new Vector4(gameObject.GetComponent<TextMesh>().color.r, gameObject.GetComponent<TextMesh>().color.g, gameObject.GetComponent<TextMesh>().color.b, _alpha);
    }
}
