/*
 * Moves an enemy along a chain of splines, with speed each frame given by a quadratic in the 0–1
 * spline position. SetSplines must run to give the walker a spline. Update then advances _mTf,
 * loops a repeating spline or moves on to the next one. After the last spline it reports a group
 * death, finishes any BossController phase and disables the object. ZeroSplines stops movement by
 * zeroing the current spline's coefficients.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySplineWalker : MonoBehaviour {
	private List<EnemySpline> _splines;
	private CurvySplineBase _spline;
	private int _splineNum;
	private float _mTf;
	private Transform _mTransform;
	private int _dir;

	private EnemyControl _enmCtrl;

	void Awake() {
		_dir = 1;
		_mTf = 0.0f;
		_mTransform = transform;

		_enmCtrl = gameObject.GetComponent<EnemyControl>();
	}

	IEnumerator Start () {
		if (_spline)
		{
			while (!_spline.IsInitialized)
			{
				yield return null;
			}
		}
	}

	void Update () {
		if (!_spline || !_spline.IsInitialized) {
			return;
		}

		if (Application.isPlaying) {
			// Speed is a·t² + b·t + c at position t, so coefficients 2, 0, 1 at t 0.5 give 1.5,
			// which is then multiplied by deltaTime.
			var mCalculatedSpeed = (_splines[_splineNum].MovementParabolaCoeffs[0] * _mTf * _mTf +
				_splines[_splineNum].MovementParabolaCoeffs[1] * _mTf + _splines[_splineNum].MovementParabolaCoeffs[2]);
			// Clamp stops _mTf at 1, so the end test below can fire.
			_mTransform.position = _spline.MoveBy(ref _mTf, ref _dir, mCalculatedSpeed * Time.deltaTime, CurvyClamping.Clamp);
			if (_mTf >= 1.0f) {
				if (!(_splines[_splineNum].Repeat)) {
					if (_splines.Count > _splineNum + 1) {
						_splineNum++;
						_spline = _splines[_splineNum].Spline;
						_mTf = 0.0f;
						_mTransform.position = _spline.Interpolate(0);
					}
					else
					{
						if (((_enmCtrl) != null) && (_enmCtrl.GroupId != -1))
						{
							EnemyGroupMonitor.OnDeath(_enmCtrl.GroupId);
						}
						if (_mTransform.parent != null)
						{
							BossController bossController = _mTransform.parent.GetComponent<BossController>();
							if (bossController != null)
							{
								bossController.FinishPhase();
							}
						}
						ObjectsCache.SharedObjectsCache.DisableObject(gameObject);
					}
				}
				else {
					_mTf = 0.0f;
				}
			}
		}
	}

	void InitPos() {
		if (!_spline)
		{
			return;
		}
		if (_spline.Interpolate(0) != _mTransform.position) {
			_mTransform.position = _spline.Interpolate(0);
		}
	}

	public void SetSplines(List<EnemySpline> splines) {
		_splines = splines;
		// An empty list leaves the walker without a spline, so the enemy stays where it spawned.
		_spline = _splines.Count > 0 ? _splines[0].Spline : null;
		_splineNum = 0;
		_mTf = 0.0f;
	}
	
	public void ZeroSplines() {
		// Needs SetSplines to have run first, or _splines is null.
		if (_splines.Count == 0)
			return;
		_splines[_splineNum].MovementParabolaCoeffs[0] = 0.0f;
		_splines[_splineNum].MovementParabolaCoeffs[1] = 0.0f;
		_splines[_splineNum].MovementParabolaCoeffs[2] = 0.0f;
	}
}
