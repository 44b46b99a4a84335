/*
 * Keeps a fixed pool of background runners made by LoadandInit and reuses them.
 * ResetGameStartRunner stops all of them and places the first ones at the start positions.
 * StartRun sets every active runner moving with obstacle checks on, and SpawnRunner takes a free
 * runner for each new road piece. Pause and frame updates go to every runner in the pool, active
 * or not.
 */
using UnityEngine;
using System.Collections.Generic;

// 路人跑者池：起跑线旁的跑者和路上生成的跑者
public class RunnerManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last one to wake is the one used.
    /// </summary>
    public static RunnerManager instance;

    // 起跑时站在玩家两旁的跑者位置
    public Vector3[] startPosArr = new Vector3[] { new Vector3(-2, 0, 1), new Vector3(2, 0, 1) };
    public float startSpeed = 8;
    public int spawnSpeedMin = 5;
    public int spawnSpeedMax = 8;

    private List<RunnerController> runnerList = new List<RunnerController>();

    void Awake()
    {
        instance = this;
    }

    public void LoadandInit(int num)
    {
        for (int i = 0; i < num; i++)
        {
            RunnerController runner = new RunnerController();
            runner.Stop();
            runnerList.Add(runner);
        }
    }

    RunnerController GetFreeRunner()
    {
        for (int i = 0; i < runnerList.Count; i++)
        {
            if (!runnerList[i].IsActive())
            {
                return runnerList[i];
            }
        }
        // Returns null when every pooled runner is active.
        return null;
    }

    public void ResetGameStartRunner(Transform parent)
    {
        for (int i = 0; i < runnerList.Count; i++)
        {
            runnerList[i].Stop();
        }
        // Places only as many runners as both arrays allow, two with the defaults; the rest stay
        // stopped.
        for (int i = 0; i < startPosArr.Length && i < runnerList.Count; i++)
        {
            runnerList[i].Reset();
            runnerList[i].SetPosition(startPosArr[i], parent, startSpeed);
        }
    }

    public void StartRun()
    {
        for (int i = 0; i < runnerList.Count; i++)
        {
            if (runnerList[i].IsActive())
            {
                runnerList[i].StartRun();
                runnerList[i].SetCheckObstacle(true);
            }
        }
    }

    // 在新生成的路段起点放一个向前跑的跑者
    public void SpawnRunner(float posZ)
    {
        RunnerController runner = GetFreeRunner();
        if (runner == null)
        {
            // When the pool is exhausted, this road piece gets no runner.
            return;
        }
        // Picks one of three Place values, counting up from LEFT.
        RunnerController.Place place = RunnerController.Place.LEFT + SKUtils.random.Next(3);
        runner.Reset();
        // The speed is spawnSpeedMin plus Next of the span plus one. With 5 and 8 that is Next(4),
        // so the speed is 5 to 8 if Next returns 0 up to its bound minus one.
        runner.SetPosition(place, posZ, transform, spawnSpeedMin + SKUtils.random.Next(spawnSpeedMax - spawnSpeedMin + 1));
        runner.StartRun();
        runner.SetCheckObstacle(true);
    }

    public void SetPause(bool pause)
    {
        for (int i = 0; i < runnerList.Count; i++)
        {
            runnerList[i].SetPause(pause);
        }
    }

    public void UpdateFrame(float deltaTime)
    {
        for (int i = 0; i < runnerList.Count; i++)
        {
            runnerList[i].UpdateFrame(deltaTime);
        }
    }
}
