using Enums;
using UnityEngine;

namespace Mover
{
	public class Model : MonoBehaviour
	{
		public MoverState state;
		public bool isDead;

		//De onde vem e se é inimigo, dados pelo spawner
		public Direction direction;
		public bool isEnemy;
	}
}
