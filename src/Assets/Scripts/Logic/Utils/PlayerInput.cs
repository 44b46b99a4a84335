/*
 * Turns key presses and mouse or touch swipes into one of four directions, held in a lazily
 * created singleton. UpdateAction must run every frame, because it reads per-frame key and button
 * events. The result stays stored until Reset or GetInputAndRelease clears it. Keys are read
 * first, so a mouse drag in the same frame can overwrite them.
 */
using System;
using UnityEngine;

public class PlayerInput {

    public enum Direction
    {
        Null,
        Left,
        Right,
        Up,
        Down,
    }

    public static PlayerInput _inst;
    private Direction directInput;
    private Vector3 currentPos;
    private bool activeInput;
    private float deltaPixels;

    public PlayerInput()
    {
        // The swipe threshold is a twentieth of the shorter screen side, using integer division:
        // 1920x1080 gives min(96, 54) = 54.
        deltaPixels = Math.Min(Screen.width / 20, Screen.height / 20);
    }

    public static PlayerInput instance
    {
        get 
        {
            if (_inst == null)
            {
                _inst = new PlayerInput();
            }
            return _inst;
        }
    }
	public void Reset () {
        directInput = Direction.Null;
	}

    public Direction GetInput()
    {
        return directInput;
    }

    /// <summary>
    /// Returns the stored direction once and clears it, so each swipe or key press is consumed by
    /// one caller.
    /// </summary>
    public Direction GetInputAndRelease()
    {
        Direction dir = directInput;
        Reset();
        return dir;
    }

    private void KeyInput()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            directInput = Direction.Left;
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            directInput = Direction.Right;
        }
        else if (Input.GetKeyDown(KeyCode.W))
        {
            directInput = Direction.Up;
        }
        else if (Input.GetKeyDown(KeyCode.S))
        {
            directInput = Direction.Down;
        }
    }

    private void DirectionAngleInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            currentPos = Input.mousePosition;
            activeInput = true;
        }

        if (Input.GetMouseButton(0) && activeInput)
        {
            // While the button is held, this rewrites the direction every frame, leaving it Null
            // until the drag passes the threshold.
            directInput = GetDirection(currentPos, Input.mousePosition, deltaPixels);
            if (directInput != Direction.Null)
            {
                // Disarming keeps one drag from yielding a second direction.
                activeInput = false;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (activeInput)
            {
                // A still-armed drag is judged at half the threshold on release, so a 27-pixel
                // flick counts against a 54-pixel threshold.
                directInput = GetDirection(currentPos, Input.mousePosition, deltaPixels / 2);
            }
            activeInput = false;
        }
    }

    /// <summary>
    /// Splits at the diagonals once |deltaX| reaches the threshold: deltaX 60 with deltaY 70 gives
    /// Up, and exact diagonals resolve to Left or Right.
    /// </summary>
    private Direction GetDirection(Vector3 startPos, Vector3 endPos, float deltaPixels)
    {
        // 滑动判定
        Direction dir = Direction.Null;
        float deltaX = endPos.x - startPos.x;
        float deltaY = endPos.y - startPos.y;
        if (deltaX >= deltaPixels)
        {
            if (deltaY > deltaX)
            {
                dir = Direction.Up;
            }
            else if (deltaY < -deltaX)
            {
                dir = Direction.Down;
            }
            else
            {
                dir = Direction.Right;
            }
        }
        else if (deltaX <= -deltaPixels)
        {

            if (deltaY > -deltaX)
            {
                dir = Direction.Up;
            }
            else if (deltaY < deltaX)
            {
                dir = Direction.Down;
            }
            else
            {
                dir = Direction.Left;
            }
        }
        else
        {
            // 竖直滑动
            if (deltaY >= deltaPixels)
            {
                dir = Direction.Up;
            }
            else if (deltaY <= -deltaPixels)
            {
                dir = Direction.Down;
            }
        }
        return dir;
    }
    public void UpdateAction()
    {
        KeyInput();
        DirectionAngleInput();
    }
}
