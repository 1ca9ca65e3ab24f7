using UnityEngine;

public class ButtonTweenAnim : MonoBehaviour
{
	void Start ()
	{
		_transform = transform;
	}

	void Update ()
	{
		_targetRot = Quaternion.Euler(new Vector3(0, 0, Angle * _direction));
		// Each frame closes a share of the remaining gap, e.g. 10/60 at 60 fps, so the motion
		// eases out.
		_transform.localRotation = Quaternion.Lerp(transform.localRotation, _targetRot, Time.deltaTime * Speed);

		float angle = Quaternion.Angle(_targetRot, _transform.localRotation);

		// It flips within 8 degrees of the target, so it never reaches ±Angle.
		if (_direction == 1 && angle < 8)
		{
			_direction = -1;
		}
		else if (_direction == -1 && angle < 8)
		{
			_direction = 1;
		}
	}

	Transform _transform;

	Quaternion _targetRot;

	public float Angle = 30;
	public float Speed = 10;

	/// <summary>
	/// Holds only 1 or -1.
	/// </summary>
	int _direction = 1;
}
