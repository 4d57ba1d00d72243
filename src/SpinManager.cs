/*
 * Spins the current platform around its Y axis, one step per frame. StartNewCylinder refreshes the
 * speed, swaps the current platform and loads a rotation curve, direction thresholds and a
 * sequence length from level data. It then starts StopSpinningRoutine, which raises the stop flag,
 * waits a frame and starts SpinRoutine. That loop scales the difficulty speed by the curve and
 * changes direction at each threshold. PauseSpin freezes the loop, and StopSpinning ends it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpinManager : MonoBehaviour
{
	private Transform activeCylinder;

	private List<float> changeDirectionTimes;

	private AnimationCurve currentRotationCurve;

	private float currentSpeed = 0f;

	private int directionTimeIndex;

	private bool forceDirectionChanges;

	private bool isClockwise;

	private float lastSpeed;

	private bool pauseSpin;

	private float rotationProgress;

	private float sequenceTime;

	private bool stopSpin;

	/// <summary>
	/// Handles at most one threshold per frame, and the index resets to 0 when progress wraps. For
	/// example, thresholds [0.3, 0.7] both trigger in every sequence.
	/// </summary>
	private void CheckDirection(float progress)
	{
		if (changeDirectionTimes.Count > 0 && changeDirectionTimes.Count > directionTimeIndex && changeDirectionTimes[directionTimeIndex] <= progress)
		{
			if (forceDirectionChanges)
			{
				isClockwise = !isClockwise;
			}
			else
			{
				isClockwise = ChooseWhichWayToSpin();
			}
			directionTimeIndex++;
		}
	}

	/// <summary>
	/// Returns true (clockwise) when the roll is below 0.5, and false otherwise.
	/// </summary>
	private bool ChooseWhichWayToSpin()
	{
		if(Random.Range(0f, 1f) >= 0.5f)
		{
			return false;
		}
		return true;
	}

	public void PauseSpin(bool pauseOn)
	{
		pauseSpin = pauseOn;
	}

	/// <summary>
	/// Sets the direction back to clockwise and raises the stop flag, so a running SpinRoutine ends
	/// at its next frame.
	/// </summary>
	public void Reset()
	{
		isClockwise = true;
		stopSpin = true;
		pauseSpin = false;
		lastSpeed = 0f;
		SpeedUp();
	}

	public void SpeedUp()
	{
		currentSpeed = Levels.Difficulty.CalculateSpeed();
	}

	public void StartNewCylinder()
	{
		SpeedUp();
		// Unity's object test counts a destroyed platform as absent.
		if (Levels.Manager.curPlatform)
		{
			Levels.Manager.lastPlatform = Levels.Manager.curPlatform;
		}
		Levels.Manager.curPlatform = Core.GameController.platforms[Levels.Manager.curFloor];
		StartCoroutine(SetTargetInfo());
		LevelDataRotation rotation = Levels.Data.GetRotation();
		currentRotationCurve = rotation.Rotation();
		changeDirectionTimes = rotation.CheckRotationTimes();
		forceDirectionChanges = rotation.ForceDirectionChanges();
		sequenceTime = rotation.SequenceTime();
		directionTimeIndex = 0;
		activeCylinder = Levels.Manager.curPlatform.transform;
		StartCoroutine(StopSpinningRoutine());
	}

	public void StopSpinning()
	{
		stopSpin = true;
	}

	private IEnumerator StopSpinningRoutine()
	{
		stopSpin = true;
		yield return null;
		rotationProgress = 0f;
		StartCoroutine(SpinRoutine());
	}

	private IEnumerator SpinRoutine()
	{
		stopSpin = false;
		rotationProgress = 0f;
		while (!stopSpin)
		{
			if (!pauseSpin)
			{
				// One full pass takes sequenceTime seconds: with 4 seconds and a 0.02-second
				// frame, progress grows by 0.005. Subtracting 1 on wrap keeps the overshoot.
				rotationProgress += Time.deltaTime * (1f / sequenceTime);
				if (rotationProgress > 1f)
				{
					directionTimeIndex = 0;
					rotationProgress -= 1f;
				}
				float curveSpeed = currentRotationCurve.Evaluate(rotationProgress);
				// lastSpeed keeps the signed curve value, which is negated below when spinning
				// counterclockwise.
				lastSpeed = curveSpeed;
				float angleStep = Time.deltaTime * currentSpeed * curveSpeed;
				CheckDirection(rotationProgress);
				if (!isClockwise)
				{
					angleStep *= -1f;
					lastSpeed *= -1f;
				}
				activeCylinder.eulerAngles += new Vector3(0f, angleStep, 0f);
				if (activeCylinder.eulerAngles.y > 180f)
				{
					activeCylinder.eulerAngles += new Vector3(0f, -360f, 0f);
				}
				else if (activeCylinder.eulerAngles.y <= -180f)
				{
					activeCylinder.eulerAngles += new Vector3(0f, 360f, 0f);
				}
			}
			yield return null;
		}
	}

	private IEnumerator SetTargetInfo()
	{
		yield return new WaitForSeconds(0.01f);
		Core.UIManager.SetTargetInfo();
	}
}
