using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Punches the scale once a beat, except while a tween holds the scale (isTweening).
/// </summary>
public class Pulsing : MonoBehaviour
{
	public float beat = 0.5f;
	public bool isTweening;
	private IEnumerator pulse;

	protected void Start()
	{
		ResumePulsing();
	}

	public void StopPulsing()
	{
		StopCoroutine(pulse);
	}

	public void ResumePulsing()
	{
		StopPulsing();
		pulse = Pulse();
		StartCoroutine(pulse);
	}

	private IEnumerator Pulse()
	{
		while (true)
		{
			yield return new WaitForSeconds(beat);
			if (!isTweening)
			{
				transform.DOPunchScale(Vector3.one * 0.1f, beat / 2f, 1, 0.2f);
			}
		}
	}
}

public class WallPulsing : Pulsing
{
}

public class WhiteAreaPulsing : Pulsing
{
}
