using Controller;
using DG.Tweening;
using Enums;
using UnityEngine;

namespace Player
{
	public class Model : Pulsing
	{
		/// <summary>
		/// Hits every active mover coming from a direction in dir: an enemy adds to the streak,
		/// anything else breaks it; each one hit goes back to the pool.
		/// </summary>
		public void Shoot(Direction dir)
		{
			if (!Game_C.Instance.canShoot)
			{
				return;
			}
			SFX_C.Instance.Play_Shot_Sound();
			foreach (Transform child in MoverPooler.Instance.transform)
			{
				Mover.Model mover = child.GetComponent<Mover.Model>();
				if (mover.state != MoverState.Active || (mover.direction & dir) == 0)
				{
					continue;
				}
				if (mover.isEnemy)
				{
					Game_C.Instance.IncreaseCombosBy1();
					Game_C.Instance.IncreaseBadGuysDestroyed();
				}
				else
				{
					Game_C.Instance.ResetCombos();
				}
				MoverPooler.Instance.SetMoverToInactive(mover);
			}
		}

		public void Fade(float alpha)
		{
			GetComponent<SpriteRenderer>().DOFade(alpha, 0.3f);
		}
	}
}
