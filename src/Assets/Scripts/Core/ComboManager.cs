/*
 * Defines one bit flag per direction and combo types built by summing those flags, so each combo
 * value is a bitmask of directions.
 */
using UnityEngine;

public class ComboManager
{
    public const int COMBO_UP = 0x01;
    public const int COMBO_DOWN = 0x02;
    public const int COMBO_LEFT = 0x04;
    public const int COMBO_RIGHT = 0x08;

    public enum ComboType
    {
        NONE      = 0x00,
        BARRIER_JUMP = COMBO_UP,
        /// <summary>
        /// Adding distinct single-bit flags equals OR-ing them, so DOWN plus UP gives 0x03.
        /// </summary>
        BARRIER_ROLL_JUMP = COMBO_DOWN + COMBO_UP,
        BARRIER_ROLL = COMBO_DOWN,
        BUS       = COMBO_LEFT + COMBO_RIGHT,
        CAR       = COMBO_LEFT + COMBO_RIGHT + COMBO_DOWN
    }

}
