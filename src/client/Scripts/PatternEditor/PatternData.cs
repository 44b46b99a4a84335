/*
 * Parsed form of one pattern entry from JSON, which Pattern.Init reads to build a segment. It
 * stores the weights, priority, length, raw barrier and pickup-slot data, and the coin layout
 * alternatives with their summed weight. GetCoinQueueArray picks a coin layout by weight, and
 * GetRandomItemPos picks one pickup slot and its type. CheckType marks patterns that contain brick
 * barriers, and CanSpawn then rejects them when their span overlaps a tunnel. Reset restores
 * weight to its constructed value.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class PatternData
{
    public int type;
    public int weight;
    /// <summary>
    /// Copy of create_weight taken at construction, so Reset can undo later changes to weight.
    /// </summary>
    public int savedWeight;
    public int priority;
    public int length;//长度 = start + end pos
    public JsonData barrier_data; //stop point ;get coin; and else
    public JsonData item_set_pos;//掉落物，你收到的道具，每次也是一个

    public List<CoinQueueArray> coinQueueArrayList;
    public int coinQueueArrayWeightMax;
    public PatternData(JsonData json)
    {
        weight = json["create_weight"].toInt();
        savedWeight = weight;
        priority = json["priority"].toInt();
        length = json["pattern_len"].toInt();
        barrier_data = json["barrier_data"];
        item_set_pos = json["item_set_pos"];

        //n个金币队列的集合
        coinQueueArrayWeightMax = 0;
        coinQueueArrayList = new List<CoinQueueArray>();
        JsonData arr = json["gold_pattern_list"];
        int count = arr.Count;
        for(int i=0;i<count;i++)
        {
            CoinQueueArray coinQueue = new CoinQueueArray(arr[i]);
            // The running total makes coinQueueArrayWeightMax the sum of all create_weight values,
            // which bounds the random draw.
            coinQueueArrayWeightMax += coinQueue.create_weight;
            coinQueueArrayList.Add(coinQueue);
        }

        CheckType();
    }

    public CoinQueueArray GetCoinQueueArray()
    {
        // Weighted pick: the draw falls in [0, max), and each weight is subtracted until the
        // result goes negative. With weights 3 and 5, max is 8, and a draw of 4 gives 1 and then
        // -4, selecting the second layout.
        int num = SKUtils.random.Next(coinQueueArrayWeightMax);
        int count = coinQueueArrayList.Count;
        for(int i=0;i<count;i++)
        {
            num -= coinQueueArrayList[i].create_weight;
            if(num < 0)
            {
                return coinQueueArrayList[i];
            }
        }
        // Returned only if no layout brought num below zero.
        return coinQueueArrayList[0];
    }

    //获取随机一个type定义好位置信息
    public Vector3 GetRandomItemPos(out GameDefine.Barrier_Define type)
    {
        type = GameDefine.Barrier_Define.NONE;
        // With no slots, the method returns the Vector3.down sentinel with type NONE.
        if (item_set_pos == null || item_set_pos.Count <= 0)
        {
            return Vector3.down;
        }

        //根据jsondata[itemid1-4]]的位置计算出坐标
        JsonData data = item_set_pos[SKUtils.random.Next(item_set_pos.Count)];
        var realpos = ItemObject.ConvertToRealPos(data["x"].toInt(), data["y"].toInt());

        // A single-digit id is the height index itself. For a longer id, the second digit is the
        // index and a first digit of 1 selects ITEM_BASKETBALL. For example, id 12 gives type
        // basketball and y 2.5, while id 3 gives type NONE and y 4.3.
        string itemId = data["id"].toInt().ToString();
        int posId = 0;
        if (itemId.Length > 1)
        {
            posId = int.Parse(itemId.Substring(1, 1));
            int sign = int.Parse(itemId.Substring(0, 1));

            if (sign == 1)
            {
                type = GameDefine.Barrier_Define.ITEM_BASKETBALL;
            }

        }
        else
        {
            posId = int.Parse(itemId);
        }

        //y要特殊计算计算
        realpos.y = GameSetting.randomItemPosY[posId];
        return realpos;

    }

    private void CheckType()
    {
        type = 0;
        int count = barrier_data.Count;
        for (int i = 0; i < count; i++)
        {
            GameDefine.Barrier_Define barrierType = (GameDefine.Barrier_Define)barrier_data[i]["id"].toInt();
            // Type becomes 1 at the first barrier whose id lies in the inclusive enum range
            // BRICK_2_1 to BRICK_4_3.
            if (barrierType >= GameDefine.Barrier_Define.BRICK_2_1 && barrierType <= GameDefine.Barrier_Define.BRICK_4_3)
            {
                type = 1;
                return;
            }
        }
    }

    public bool CanSpawn()
    {
        if (type == 0)
        {
            return true;
        }
        else
        {
            // Brick patterns spawn only if the span from curPos to curPos + length is not in a
            // tunnel.
            return !AreaManager.instance.IsInTunnel(PatternManager.instance.curPos, PatternManager.instance.curPos + length);
        }
    }

    public void Reset()
    {
        weight = savedWeight;
    }
}
