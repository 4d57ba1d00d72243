/*
 * Designer-made asset for one rotation sequence: a curve, its duration, the times at which a
 * direction change is checked, and whether direction changes are forced.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LevelData/Rotation")]
public class LevelDataRotation : ScriptableObject {
	[SerializeField] private bool _forceDirectionChanges;
	[SerializeField] private AnimationCurve _rotation;
	[SerializeField] private float _sequenceTime;
	[SerializeField] private System.Collections.Generic.List<float> _timesToCheckRotationChange;

	public System.Collections.Generic.List<float> CheckRotationTimes() { return _timesToCheckRotationChange; }

	public bool ForceDirectionChanges() { return _forceDirectionChanges; }

	public AnimationCurve Rotation() { return _rotation; }

	public float SequenceTime() { return _sequenceTime; }
}
