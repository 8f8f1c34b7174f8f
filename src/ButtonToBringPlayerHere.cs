/*
 * While enabled, it listens to this object's own Button. The listener is removed on disable, so
 * re-enabling never adds it twice. A click walks the player to this x unless any walk-around
 * inhibitor is listed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Clicking this place walks the player here, unless something holds walking around off.
/// </summary>
public class ButtonToBringPlayerHere : MonoBehaviour
{
    [SerializeField] private Button _button;
    public Button button
    {
        get
        {
            if (_button == null)
            {
                _button = GetComponent<Button>();
            }
            return _button;
        }
    }

    public FishingCharacterController2D player;

    private void OnEnable()
    {
        button.onClick.AddListener(OnClick);
    }

    private void OnDisable()
    {
        button.onClick.RemoveListener(OnClick);
    }

    private void OnClick()
    {
        if (InteractionManager.instance.walkAroundInhibitors.Any())
        {
            return;
        }
        player.GoTo(transform.position);
    }
}
