/*
 * Spins its object about the Y axis at speed degrees per second, scaled by each frame's delta
 * time.
 */
using UnityEngine;

namespace CodeStage.AntiCheat.Examples
{
	[AddComponentMenu("")]
	public class ActRotatorExample : MonoBehaviour
	{
		[Range(1f, 100f)]
		public float speed = 5f;

		private void Update()
		{
			transform.Rotate(0f, speed * Time.deltaTime, 0f);
		}
	}
}
