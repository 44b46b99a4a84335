//整数按位存放标志
public static class KDataUtil
{
	public static int sEncodingIntData(int data, int bit, bool on)
	{
		if (on)
		{
			// Sets or clears one bit: (5, 1, true) gives 7, and (7, 0, false) gives 6.
			return data | (1 << bit);
		}
		return data & ~(1 << bit);
	}

	public static bool[] sDecodeIntData(int data)
	{
		// Entry i holds bit i.
		bool[] flags = new bool[32];
		for (int i = 0; i < flags.Length; i++)
		{
			flags[i] = (data & (1 << i)) != 0;
		}
		return flags;
	}
}
