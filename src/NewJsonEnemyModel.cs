/*
 * Describes an enemy that can follow several splines, each with its own repeat flag and three
 * parabola coefficients. CastFromOld wraps the single-spline JsonEnemyModel into this form.
 * ToEnemySpline resolves a spline name to a CurvySpline among the scene's objects.
 */
using System.Linq;
using UnityEngine;

public class NewJsonEnemyModel
{
	private float _spawnTime;

	public int GroupId { get; set; }

	public string Prefab { get; set; }
	
	public JsonSpline[] Splines { get; set; }

	public float SpawnTime {
		get { return _spawnTime; }
		set { _spawnTime = Mathf.Max(0f, value); }
	}

	public static NewJsonEnemyModel CastFromOld(JsonEnemyModel oldJsonModel) {
		return new NewJsonEnemyModel {
			SpawnTime = oldJsonModel.SpawnTime,
			GroupId = oldJsonModel.GroupId,
			Prefab = oldJsonModel.Prefab,
			Splines = new [] {
				new JsonSpline {
					// The old model becomes one non-repeating spline, and its coefficients pass
					// through the length check in the setter.
					Spline = oldJsonModel.Spline,
					Repeat = false,
					MovementParabolaCoeffs = oldJsonModel.MovementParabolaCoeffs
				}
			}
		};
	}
	
	public struct JsonSpline {
		public string Spline;
		
		public bool Repeat;
		
		private float[] _movementParabolaCoeffs;
		public float[] MovementParabolaCoeffs {
			get { return _movementParabolaCoeffs; }
			set {
				// Any length other than 3 is replaced by three zeros, so {1, 2} becomes {0, 0, 0}.
				_movementParabolaCoeffs = value.Length == 3 ? value : new float[3];
			}
		}

		public EnemySpline ToEnemySpline() {
			// Lambdas inside a struct cannot capture this, so a local copy is used instead. If no
			// spline has a matching name, Spline is null.
			var self = this;
			return new EnemySpline {
				Spline = Object.FindObjectsOfType<CurvySpline>().FirstOrDefault(spline => spline.name == self.Spline),
				MovementParabolaCoeffs = self.MovementParabolaCoeffs,
				Repeat = self.Repeat
			};
		}
	}
}
