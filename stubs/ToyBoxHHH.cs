// Stand-in for the maker's toolbox (ToyBoxHHH), written from the project's calls: SmartSound plays
// one of its clips on its AudioSource, CopySizeOfText fits a background to its text, EnumButtons
// is an inspector attribute.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace ToyBoxHHH
{
    public class SmartSound : MonoBehaviour
    {
        public List<AudioClip> clips = new List<AudioClip>();
        [SerializeField] private AudioSource _audio;
        public AudioSource audio
        {
            get
            {
                if (_audio == null)
                {
                    _audio = GetComponent<AudioSource>();
                }
                return _audio;
            }
        }

        public void Play()
        {
            audio.clip = clips.Count == 0 ? null : clips[Random.Range(0, clips.Count)];
            audio.Play();
        }
    }

    // Scales the background along x to the text's length: charWidth a character plus padding.
    public class CopySizeOfText : MonoBehaviour
    {
        public TextMeshProUGUI text;
        public float charWidth = 0.2f;
        public float padding = 0.5f;

        public void RefreshSize()
        {
            var scale = transform.localScale;
            scale.x = text.text.Length == 0 ? 0f : padding + text.text.Length * charWidth;
            transform.localScale = scale;
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class EnumButtonsAttribute : System.Attribute
    {
        public EnumButtonsAttribute(bool buttons = true) { }
    }
}
