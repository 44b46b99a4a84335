/*
 * Seedable linear congruential generator: each Next call advances the state, keeps the
 * non-negative 31 bits after a 16-bit shift, and reduces them by modulo.
 */
using System;

public class SKRandom {

	private long seed;
	
	public SKRandom()
	{
		seed = DateTime.Now.Ticks;
	}

	public SKRandom(long seed)
	{
		this.seed = seed;
	}

	public long GetSeed()
	{
		return this.seed;
	}

	public int Next(int limit)
	{
		seed = (seed * 214013L + 2531011L) >> 16 & 0x7fffffff;
		if(limit == 0)
		{
			return 0;
		}
		
		return (int)(seed % limit);
	}

	public int Next(int start, int end)
	{
		int num = Next(int.MaxValue);
		if(num < 0)
		{
			num = -num;
		}

		// Empty or reversed ranges return start.
		if(end <= start)
		{
			return start;
		}
		
		return num % (end - start) + start;
	}
}
