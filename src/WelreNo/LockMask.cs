/*
 * Bit-flag lock shared by handlers: Lock claims bits only if none are taken, Unlock frees them
 * only if all are held, and each reports success.
 */
using UnityEngine;

namespace WelreNo
{
	public class LockMask : MonoBehaviour 
	{
		public LockMaskBit lockedMask;

		public bool Available(LockMaskBit mask)
		{
			return ((lockedMask & mask) == 0);
		}

		public bool Lock(LockMaskBit mask)
		{
			if((lockedMask & mask) == 0)
			{
				lockedMask |= mask;
				return true;
			}

			return false;
		}
		
		public bool Unlock(LockMaskBit mask)
		{
			if((lockedMask & mask) == mask)
			{
				lockedMask &= ~mask;
				return true;
			}

			return false;
		}
	}
}
