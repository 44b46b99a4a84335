/*
 * Holds a bend direction and a bend amount that eases toward its target; the direction changes at
 * once, and only the amount eases.
 */
using UnityEngine;

// 道路弯曲材质的设置：弯曲方向和程度，每帧向目标值过渡（弯曲的绘制由渲染负责）
public class SettingMaterial : MonoBehaviour
{
    public enum Direction
    {
        Up,
        Down,
        Left,
        Right,
    }

    public static SettingMaterial instance;

    public float changeSpeed = 1.0f;
    public Direction direction = Direction.Up;
    public float targetValue;
    public float curValue;

    void Awake()
    {
        instance = this;
    }

    public void SetDirection(Direction direction, float value)
    {
        this.direction = direction;
        targetValue = value;
    }

    public void UpdateFrame(float deltaTime)
    {
        // Runs only when another script calls it; MoveTowards never overshoots, so at speed 1
        // going from 0 to 2 takes 2 s of passed time.
        curValue = Mathf.MoveTowards(curValue, targetValue, changeSpeed * deltaTime);
    }

    public void Reset()
    {
        direction = Direction.Up;
        targetValue = 0;
        curValue = 0;
    }
}
