/*
 * Runs the fishing loop from a single button, where each click moves a three-state cycle from Idle
 * to Fish to Take and back to Idle. Throw, ReelMeIn and Restart drive the character's animator and
 * the rope simulation together. On reeling in, the ocean picks a fish based on how long the line
 * was out. A caught fish rides the hook and is later added to the inventory, a miss plays the
 * angry particle effect, and either outcome queues a random feedback line from the hero. Update
 * disables the button while any fishing inhibitor exists and switches the rod-jerking animation on
 * or off from the current fish chance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToyBoxHHH;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class FishingReelingControls : MonoBehaviour
{
    [SerializeField] private CharacterAnimatorController _characterAnimatorController;
    public CharacterAnimatorController characterAnimatorController
    {
        get
        {
            if (_characterAnimatorController == null)
            {
                _characterAnimatorController = GetComponent<CharacterAnimatorController>();
            }
            return _characterAnimatorController;
        }
    }

    [SerializeField] private Button _fishingButton;

    private void OnEnable()
    {
        // Paired with the RemoveListener in OnDisable, so re-enabling the object does not make one
        // press call OnClick twice.
        fishingButton.onClick.AddListener(OnClick);
    }

    private void OnDisable()
    {
        fishingButton.onClick.RemoveListener(OnClick);
    }

    public Button fishingButton
    {
        get
        {
            if (_fishingButton == null)
            {
                _fishingButton = GetComponent<Button>();
            }
            return _fishingButton;
        }
    }
    
    [SerializeField] private FishingRopeSim _fishingRopeSim;
    public FishingRopeSim fishingRopeSim
    {
        get
        {
            if (_fishingRopeSim == null)
            {
                // The true argument includes inactive children, so the rope is found even while
                // its object is disabled.
                _fishingRopeSim = GetComponentInChildren<FishingRopeSim>(true);
            }
            return _fishingRopeSim;
        }
    }
    public Transform hookParentOfFish;

    [SerializeField] private InventoryGui _inventoryGui;
    public InventoryGui inventoryGui
    {
        get
        {
            if (_inventoryGui == null)
            {
                // Searches the whole scene, not just this object's hierarchy, and caches what it
                // finds.
                _inventoryGui = FindObjectOfType<InventoryGui>();
            }
            return _inventoryGui;
        }
    }

    public List<OceanFish> inventory => inventoryGui.inventory;

    public OceanFish _catchedFish;
    
    public ChattingPerson heroChatting;
    public List<DialogueItemSO> toSayWhenNotCatchingFish;
    public float toSayWhenNotCatchingFishDelay = 0.5f;
    public List<DialogueItemSO> toSayWhenCatchingFish;
    public float toSayWhenYesCatchingFishDelay = 0.5f;

    public enum FishingState
    {
        Idle,
        Fish,
        Take
    }
    
    [EnumButtons]
    public FishingState state;

    private float timeStartedFishing;

    /// <summary>
    /// While in Fish, this is the number of seconds since the throw; Abs keeps it non-negative.
    /// </summary>
    private float timeSinceFishing => Mathf.Abs(timeStartedFishing - Time.time);
    public string animFishJerkingInWater = "Jerking";
    
    /// <summary>
    /// Set by Update whenever peeking exceeds 0.1, and stays set until a click consumes it. That
    /// click is swallowed without changing state.
    /// </summary>
    private bool cancelCurrentClick;
    private void OnClick()
    {
        if (cancelCurrentClick)
        {
            cancelCurrentClick = false;
            return;
        }
        
        if (state == FishingState.Idle)
        {
            Throw();
            state = FishingState.Fish;
            // Starts the clock that both the fish chance and the catch depend on.
            timeStartedFishing = Time.time;
        }
        else if (state == FishingState.Fish)
        {
            ReelMeIn();
            state = FishingState.Take;

            // Which fish is caught depends on how long the line was out; a null result means
            // nothing was caught.
            var catchedFish = OceanWithCrap.instance.GetFish(timeSinceFishing);
            _catchedFish = catchedFish;
            if (catchedFish != null)
            {
                catchedFish.InvokeCaught();
                // Parenting to hookParentOfFish with zeroed local position and rotation makes the
                // fish sit exactly at the hook.
                catchedFish.transform.SetParent(hookParentOfFish);
                catchedFish.transform.localPosition = Vector3.zero;
                catchedFish.transform.localRotation = Quaternion.identity;
            }

            // The angry effect is the ParticleSystem on the AngryPs child. It plays only on a miss
            // and is stopped on the following click.
            var angryPs = GetComponentInChildren<AngryPs>().gameObject.GetComponent<ParticleSystem>();
            if (catchedFish == null)
            {
                angryPs.Play();
            }
            SayFeedback(curFish: catchedFish);
        }
        else if(state == FishingState.Take)
        {
                
            var angryPs = GetComponentInChildren<AngryPs>().gameObject.GetComponent<ParticleSystem>();
            angryPs.Stop();

            // Only a fish still held here goes into the inventory; after UnCatchCurrentFish clears
            // it, nothing is added.
            if (_catchedFish)
            {
                inventory.Add(_catchedFish);
                _catchedFish = null;
            }

            inventoryGui.SetLayoutBoat();

            // Resets the animator and the rope before the state returns to Idle, ready for the
            // next throw.
            Restart();
            state = FishingState.Idle;
        }
    }

    public void UnCatchCurrentFish()
    {
        _catchedFish = null;
    }

    private void SayFeedback(OceanFish curFish)
    {
        if (heroChatting != null)
        {
            if (curFish == null)
            {
                // A random line is picked only once the delay ends (0.5 s by default), and it is
                // said with no facing target.
                StartCoroutine(pTween.Wait(toSayWhenNotCatchingFishDelay, () =>
                {
                    var dialogueItem = toSayWhenNotCatchingFish.Random();
                    heroChatting.SayMessage(dialogueItem.text, dialogueItem.audio, null);
                }));
            }
            else if (curFish != null)
            {
                StartCoroutine(pTween.Wait(toSayWhenYesCatchingFishDelay, () =>
                {
                    var dialogueItem = toSayWhenCatchingFish.Random();
                    heroChatting.SayMessage(dialogueItem.text, dialogueItem.audio, null);
                }));
            }
        }
    }

    private void SetFishrodJerkingAnim(bool jerking)
    {
        characterAnimatorController.animator.SetBool(animFishJerkingInWater, jerking);
    }

    private void Update()
    {
        // The button stays non-interactable for as long as at least one inhibitor is present.
        if (InteractionManager.instance.fishingInhibitors.Any())
        {
            fishingButton.interactable = false;
        }
        else
        {
            fishingButton.interactable = true;
        }
        
        if (TownWaterSwitcherManager.instance.GetPeeking() > 0.1f)
        {
            cancelCurrentClick = true;
        }
        
        //Ongoing fish
        Update_FishChanceRodJerking();
    }

    private void Update_FishChanceRodJerking()
    {
        var fishingOn = state == FishingState.Fish;
        if (fishingOn)
        {
            // The rod jerks whenever the chance for the current wait time is above zero.
            var fishChance = OceanWithCrap.instance.GetFishChance(timeSinceFishing);
            SetFishrodJerkingAnim(fishChance > 0f);
        }
        else
        {
            SetFishrodJerkingAnim(false);
        }
    }

    public void Throw()
    {
        characterAnimatorController.Throw();
        fishingRopeSim.Throw();
    }

    public void ReelMeIn()
    {
        characterAnimatorController.ReelIn();
        fishingRopeSim.ReelIn();
    }

    public void Restart()
    {
        characterAnimatorController.Restart();
        fishingRopeSim.Restart();
    }
}
