/*
 * Plays clips on a model's Animation one State at a time, each clip named exactly as its enum
 * member. Looping states run until replaced. A state played with a count is watched by
 * UpdateFrame, which must run every frame; once the count is spent, it plays the follow-up that
 * GetNextState picks. Pausing freezes the current clip and holds back that follow-up.
 */
using UnityEngine;

// 角色模型上的动作播放（跑酷角色和菜单中的角色模型共用）
public class PlayerAnimation : MonoBehaviour
{
    public enum State
    {
        Idle,
        Turn,
        Wait1,
        Wait2,
        Run,
        RunWithBall,
        RunFast,
        RunFastWithBall,
        Fly,
        Dead,
        DeadHit,
        DeadFly,
        // 以下为只播放一次的动作，结束后回到跑步
        Jump,
        JumpWithBall,
        Roll,
        RollWithBall,
        LeftToMiddle,
        LeftToMiddleWithBall,
        RightToMiddle,
        RightToMiddleWithBall,
        FlyLeft,
        FlyRight,
        Hit,
        ShootBall,
        DunkBall,
    }

    public Animation animation;
    public GameObject basketball;
    public Transform footLeft;
    public Transform footRight;
    public Transform boneBody;
    public Transform handRight;

    private State curState = State.Idle;
    private int playCount;
    private bool isPause;

    public void Initialize()
    {
        isPause = false;
        playCount = 0;
    }

    public string GetName(State state)
    {
        return state.ToString();
    }

    public void Play(State state)
    {
        // Turn and every state from Jump onward play once and the rest loop, so Wait1 gets 0 and
        // is never advanced by UpdateFrame.
        Play(state, (state == State.Turn || state >= State.Jump) ? 1 : 0);
    }

    // count：播放次数，播完后接下一个动作；0为一直循环
    public void Play(State state, int count)
    {
        curState = state;
        playCount = count;
        string name = GetName(state);
        // A count above 1 stays on Loop and UpdateFrame ends it by normalizedTime: with a count of
        // 3 it switches after the third pass.
        animation[name].wrapMode = count == 1 ? WrapMode.Once : WrapMode.Loop;
        animation.Play(name);
        // Speed is set after Play, so a clip started while paused stays frozen.
        animation[name].speed = isPause ? 0 : 1;
    }

    public bool IsPlaying(State state)
    {
        return curState == state && animation.IsPlaying(GetName(state));
    }

    public void Stop()
    {
        animation.Stop();
    }

    public void SetPause(bool pause)
    {
        isPause = pause;
        animation[GetName(curState)].speed = pause ? 0 : 1;
    }

    public void UpdateFrame(float deltaTime)
    {
        // A count of 0 means loop until replaced, so no follow-up is due.
        if (isPause || playCount <= 0)
        {
            return;
        }
        string name = GetName(curState);
        // A Once clip ends by stopping, and a counted loop ends when normalizedTime reaches the
        // count.
        if (!animation.IsPlaying(name) || animation[name].normalizedTime >= playCount)
        {
            Play(GetNextState(curState));
        }
    }

    State GetNextState(State state)
    {
        if (state == State.Wait1 || state == State.Wait2)
        {
            return State.Idle;
        }
        if (state == State.FlyLeft || state == State.FlyRight)
        {
            return State.Fly;
        }
        // Turn, Jump, Hit and the other one-shots go back to running, in the ball variant while
        // the ball object is active.
        return (basketball != null && basketball.activeSelf) ? State.RunWithBall : State.Run;
    }
}
