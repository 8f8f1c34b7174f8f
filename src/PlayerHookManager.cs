using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The hook on the player's line: its data, shown by the hook's colour and scale.
/// </summary>
public class PlayerHookManager : MonoBehaviour
{
    private static PlayerHookManager _instance;
    public static PlayerHookManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PlayerHookManager>();
            }
            return _instance;
        }
    }

    public HookData hookData = new HookData();
    public SpriteRenderer hookRenderer;
    public UnityEvent OnSetHook = new UnityEvent();

    public void SetHook(HookShopItemUI hookShopItem)
    {
        // A copy, so the shop item going away leaves the player's hook as it is.
        hookData = hookShopItem.hookData.Clone();
        hookRenderer.color = hookData.hookColor;
        hookRenderer.transform.localScale = Vector3.one * hookData.hookScale;
        OnSetHook.Invoke();
    }
}
