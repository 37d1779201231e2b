/*
 * Drives a pet's Animator through two integer parameters, a state and a variant number, and
 * broadcasts the chosen PetAnimState to UI listeners through GameEventDispatcher. Init must run
 * first so the Animator is found; each Play method sets the fields and then ChangeAnimaState
 * pushes them to the Animator. PlayBorn and the two idle-return methods update the Animator
 * without dispatching an event or changing animState.
 */
using UnityEngine;

public class PetAnimsCtrl : MonoBehaviour {


    public PetAnimState animState;
    /// <summary>
    /// Animator parameter names: the first takes the AnimatorState value, the second the variant
    /// chosen within that state.
    /// </summary>
    private const string m_StateName = "AnimaState";
    private const string m_SerialName = "RandomAnim";
    public Animator petAnimator;
    public AnimatorState petAnimatorState;
    public int randomAnim;
    public float Idle_01Time = 2f;
    public bool HasDie = false;


    public void Init()
    {
        // Expects the model as the first child; the Animator sits on that child rather than on
        // this object.
        petAnimator = transform.GetChild(0).gameObject.GetComponent<Animator>();
        if(petAnimator == null)
        {
            Debug.Log("petanimator is null ");
        }
    }

    public void DispatchEvent()
    {
        GameEventDispatcher.dispatcherEvent(gameObject, new PetUIAnimChangeEvent(animState));
    }

    public void PlayTap()
    {
        // Random.Range with int bounds excludes the upper bound, so this picks BeTap1 or the value
        // right after it.
        animState = (PetAnimState)(UnityEngine.Random.Range(0, 2) + (int)PetAnimState.BeTap1);
        petAnimatorState = AnimatorState.Tap;
        randomAnim = UnityEngine.Random.Range(0, 2);
        ChangeAnimaState();
        DispatchEvent();
    }

    public void ChangeAnimaState()
    {
        if (petAnimator != null)
        {
            petAnimator.SetInteger(m_StateName, (int)petAnimatorState);
            petAnimator.SetInteger(m_SerialName, randomAnim);
        }
        else
        {
            Debug.Log("petAnimator is null");
        }
    }

    public void PlayFeed()
    {
        // Already feeding: returning here keeps a repeated feed from restarting the animation or
        // sending another event.
        if (petAnimatorState == AnimatorState.Feed)
        {
            return;
        }
        // Picks Feed1 or the next enum value, the same way PlayTap picks between two tap states.
        animState = (PetAnimState)(Random.Range(0, 2) + (int)PetAnimState.Feed1);
        //旧的是两种吃东西的动画。本质上并没有区别，这里目前虚构为随机播放的效果
        petAnimatorState = AnimatorState.Feed;
        randomAnim = UnityEngine.Random.Range(0, 2);
        ChangeAnimaState();
        DispatchEvent();
    }
    /// <summary>
    /// 上船动画
    /// </summary>
    public void PlayOnBoat()
    {
        // Boarding and leaving share the Boat state and are told apart only by RandomAnim, 0 for
        // boarding and 1 for leaving.
        animState = PetAnimState.OnBoat;
        petAnimatorState = AnimatorState.Boat;
        randomAnim = 0;
        ChangeAnimaState();
        DispatchEvent();
    }
    /// <summary>
    /// 下船动画
    /// </summary>
    public void PlayOutBoat()
    {
        animState = PetAnimState.OutBoat;
        petAnimatorState = AnimatorState.Boat;
        randomAnim = 1;
        ChangeAnimaState();
        DispatchEvent();

    }

    public void PlayLevelUp()
    {
        animState = PetAnimState.LevelUp;
        petAnimatorState = AnimatorState.Upgrade;
        randomAnim = 0;
        ChangeAnimaState();
        DispatchEvent();


    }

    public void PlayBorn()
    {
        // Born sets no animState and dispatches nothing, so UI listeners are not told about it.
        petAnimatorState = AnimatorState.Born;
        randomAnim = 0;
        ChangeAnimaState();
    }

    //恢复成Idle02
    public void OtherAnimaOver()
    {
        petAnimatorState = AnimatorState.Idle;
        randomAnim = 0;
        ChangeAnimaState();
    }

    //idle随机播放
    public void IdleOver()
    {
        petAnimatorState = AnimatorState.Idle;
        // Range(1, 4) picks variant 1, 2 or 3, while OtherAnimaOver always returns to variant 0.
        randomAnim = UnityEngine.Random.Range(1, 4);
        ChangeAnimaState();
    }


}
