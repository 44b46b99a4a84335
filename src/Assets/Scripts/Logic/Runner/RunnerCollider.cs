/*
 * Relays hits to the RunnerController given in Init, which must run before Hit.
 */
using UnityEngine;

public class RunnerCollider : MonoBehaviour
{
    private RunnerController runner;

    public void Init(RunnerController runner)
    {
        this.runner = runner;
    }

    public void Hit()
    {
        runner.SetHit();
    }
}
