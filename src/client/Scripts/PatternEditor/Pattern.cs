/*
 * Builds one track segment from a PatternData and places it at z = pos. Awake caches the
 * transform, so it must run before Init. For each barrier entry, Init takes pooled ItemObjects
 * from PatternManager and parents them under this transform. Bus and train rows are spaced along
 * y, and running vehicles are linked into follow-queues through SetQueueList. It then places coins
 * from one weighted-random coin layout and at most one pickup, and records endPos. _trainQueueList
 * and _runningCaboose carry over between barrier entries, and Init never clears them at its start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Pattern : MonoBehaviour 
{
    /// <summary>
    /// Set at the end of Init to pos + data.length; for example, pos 100 with length 60 gives 160.
    /// </summary>
    public float endPos;

    /// <summary>
    /// Cached in Awake; Init uses it for every SetPosition call and for the final localPosition.
    /// </summary>
    private Transform selfTransform;
    public ItemObject[] allItems;

    /// <summary>
    /// The open group of running train cars; it keeps growing across loop iterations and barrier
    /// entries until a later caboose-type car closes it.
    /// </summary>
    List<ItemObstacleMove> _trainQueueList;
    /// <summary>
    /// The running caboose that owns the open group; after each car is added, the list is handed to
    /// it again.
    /// </summary>
    ItemObstacleMove _runningCaboose;


    void Awake()
    {
        selfTransform = transform;
    }

    //从patterndata初始化Pattern，生成障碍、金币等，放到对应的位置 + 生成自己
    public void Init(PatternData data, float pos)
    {
        //障碍
        for (int i = 0; i < data.barrier_data.Count; i++)
        {
            var json = data.barrier_data[i];
            var type = (GameDefine.Barrier_Define)json["id"].toInt();

            //汽车和火车需要特殊处理
            if (type == GameDefine.Barrier_Define.BUS
                || type == GameDefine.Barrier_Define.RUNNING_BUS
                || type == GameDefine.Barrier_Define.RUNNING_BUS_FAST)
            {
                // Number of vehicles in this row, each placed one ITEM_BUS_LENGTH further along y.
                var count = json["num"].toInt();

                List<ItemObstacleMove> queue = null;
                if (type == GameDefine.Barrier_Define.RUNNING_BUS || type == GameDefine.Barrier_Define.RUNNING_BUS_FAST)
                {
                    // Only running buses with more than one vehicle get a queue, so a single
                    // running bus or a static BUS is placed without one.
                    if (count > 1) queue = new List<ItemObstacleMove>();
                }
                // The fast flag is taken before the next line replaces type, because only the
                // original id is compared with RUNNING_BUS_FAST.
                bool fast = type == GameDefine.Barrier_Define.RUNNING_BUS_FAST;
                type = ItemObject.GetRandomBus(type);

                for (int j = 0; j < count; j++)
                {
                    ItemObject obj = PatternManager.instance.GetItemObject(type);
                    // The 'as' cast assumes the pooled fast bus is an ItemObstacleMove; any other
                    // type would give a null reference here.
                    if (fast)
                    {
                        (obj as ItemObstacleMove).SetSpeedDistance(true, GameSetting.RUNNING_BUS_DISTANCE);
                    }
                    // The final true argument is passed to every SetPosition call in Init.
                    obj.SetPosition(selfTransform, json["x"].toInt(), json["y"].toInt() + GameSetting.ITEM_BUS_LENGTH * j, true);

                    //生成queue，框定每一个obj的简易前车，引擎会帮忙控制每个obj的速度，保持他们的跟随性
                    if (queue != null && obj is ItemObstacleMove)
                    {
                        // The first bus keeps a reference to the list, and the buses after it are
                        // added to that same list afterwards.
                        if (j == 0)
                            (obj as ItemObstacleMove).SetQueueList(queue);
                        else queue.Add(obj as ItemObstacleMove);
                    }
                }
            }
            //火车：任何类型火车都是特殊处理
            else if (type == GameDefine.Barrier_Define.TRAIN
                    || type == GameDefine.Barrier_Define.RUNNING_TRAIN
                    || type == GameDefine.Barrier_Define.RUNNING_TRAIN_FAST
                    || type == GameDefine.Barrier_Define.LOCOMOTIVE
                    || type == GameDefine.Barrier_Define.RUNNING_LOCOMOTIVE
                    || type == GameDefine.Barrier_Define.RUNNING_LOCOMOTIVE_FAST
                    || type == GameDefine.Barrier_Define.CABOOSE
                    || type == GameDefine.Barrier_Define.RUNNING_CABOOSE
                    || type == GameDefine.Barrier_Define.RUNNING_CABOOSE_FAST)
            {
                // Number of cars in this train row.
                var count = json["num"].toInt();
                //特殊处理的是running车厢，分多种
                var fast = (type == GameDefine.Barrier_Define.RUNNING_TRAIN_FAST
                          || type == GameDefine.Barrier_Define.RUNNING_LOCOMOTIVE_FAST
                          || type == GameDefine.Barrier_Define.RUNNING_CABOOSE_FAST);

                // Only ids whose enum name contains "TRAIN" are swapped for
                // ItemObject.GetRandomTrain's result; LOCOMOTIVE and CABOOSE ids keep their own
                // type.
                if (type.ToString().Contains("TRAIN")) type = ItemObject.GetRandomTrain(type);

                //放置火车
                for (int j = 0; j < count; j++)
                {
                    ItemObject obj = PatternManager.instance.GetItemObject(type);

                    if (fast)
                    {
                        (obj as ItemObstacleMove).SetSpeedDistance(true, GameSetting.RUNNING_BUS_DISTANCE);
                    }
                    // Example: with y 20 and num 2, the cars sit at 20 and 25.
                    obj.SetPosition(selfTransform, json["x"].toInt(), json["y"].toInt() + GameSetting.ITEM_TRAIN_LENGTH * j, true);

                    //====管理多辆火车之间停顿点的问题==============================================================
                    /* 本质上是需要让running火车头每辆车之间都停下来知道：
                     * 1,正常火车头直接停下，带着所有车厢
                     * 2.running火车头停下，再trigger后方的所有车辆跟随，两两紧密间隔
                     * 相应的，当running火车头遇到中断时， 整块running火车头都会断开，分裂掉
                     */
                    if (type == GameDefine.Barrier_Define.RUNNING_CABOOSE
                    || type == GameDefine.Barrier_Define.RUNNING_CABOOSE_FAST
                    || type == GameDefine.Barrier_Define.CABOOSE)
                    {
                        //首车active的时候，断开上一辆queue的最后一辆车！
                        if (_trainQueueList != null)
                        {
                            // 首车需要queue到这辆车！因为magin的距离和长度不一样
                            var firsts = _trainQueueList.Where(p => p.gameObject.name.Contains("LOCOMOTIVE"));
                            // On reaching a new caboose-type car, the open group is closed. Each
                            // car in it whose GameObject name contains "LOCOMOTIVE" gets the whole
                            // list, and the previous caboose loses its queue below.
                            foreach (var f in firsts) f.SetQueueList(_trainQueueList);

                            if (_runningCaboose != null)
                            {
                                _runningCaboose.SetQueueList(null);
                            }
                        }

                        // Cleared for every caboose type, so a static CABOOSE ends the group
                        // without opening a new one.
                        _trainQueueList = null;
                        _runningCaboose = null;
                        //只有runnning情况，需要queue。只要车身，拉出queue即可
                        if (type.ToString().Contains("RUNNING"))
                        {
                            // A running caboose opens a new group and owns it; it is added to its
                            // own list on the next step.
                            _trainQueueList = new List<ItemObstacleMove>();
                            _runningCaboose = obj as ItemObstacleMove;
                        }
                    }

                    //只有车身才加进queue。 但是记录_runningCaboose会在下一次循环被改变。规避掉下方的更新！
                    if (_trainQueueList != null && obj is ItemObstacleMove) _trainQueueList.Add(obj as ItemObstacleMove);

                    //当遇到非火车，无碰撞物体的时候，需要把running火车的前头车辆，与后方车辆断开。
                    if (_runningCaboose != null)
                    {
                        // The same list reference is given again after each car, so the caboose
                        // always sees the current members.
                        _runningCaboose.SetQueueList(_trainQueueList);
                    }

                }//=============================================================================================
            }
            else
            {
                //其他普通障碍，直接生成。
                ItemObject obj = PatternManager.instance.GetItemObject(type);
                // Any other barrier id is placed once at its x, y, with no row spacing or queue.
                obj.SetPosition(selfTransform, json["x"].toInt(), json["y"].toInt(), true);
            }
        }

        //金币
        CoinQueueArray coinQueueArray = data.GetCoinQueueArray();
        // Coin positions come from one CoinQueueArray picked by create_weight in
        // PatternData.GetCoinQueueArray.
        List<Vector3> pos_arr = coinQueueArray.GetCoinPositionList();
        for(int i=0;i<pos_arr.Count;i++)
        {
            ItemObject obj = PatternManager.instance.GetItemObject(GameDefine.Barrier_Define.COIN);
            obj.SetPosition(selfTransform, pos_arr[i], true);
        }

        // 掉落物，搜集的道具，每次也一个，按概率cover之前的。
        GameDefine.Barrier_Define needCreateItemType = GameDefine.Barrier_Define.NONE;
        var needCreateItemPos = data.GetRandomItemPos(out needCreateItemType);
        // Vector3.down is the sentinel for a pattern with no pickup slots.
        if (needCreateItemPos != Vector3.down)
        {
            // GetRandomItem may return null, in which case no pickup is placed.
            ItemObject item = PatternManager.instance.GetRandomItem(pos, needCreateItemType);
            if (item != null) item.SetPosition(selfTransform, needCreateItemPos, true);
        }

        //反推结束时刻的坐标，看下一段节目是否需要生成
        endPos = pos + data.length;
        // Only z is set; the segment's x and y stay at 0.
        selfTransform.localPosition = new Vector3(0, 0, pos);
    }

    public void AddToItemsList()
    {
    }

    public void Reset()
    {
    }
}
