/*
 * Runs a multi-phase boss in which each phase is a child object whose movement splines come from a
 * JSON asset, with index i of the JSON list matching PhaseObjects[i]. OnEnable parses the phases,
 * shows only the first object and wires the HP boss bar to it. Each FinishPhase call hides the
 * current object and activates the next, prepending a connecting spline. After the last phase it
 * hands off to a BossDeath component or disables the boss.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BossController : MonoBehaviour
{
    public TextAsset PhasesSplines;
    public List<GameObject> PhaseObjects;

    private List<JsonPhaseModel> _jsonPhaseModels;
    private HP _hpcontrol;
    private List<PhaseModel> _phaseModels;
    int _phase;
    public class PhaseModel
    {
        public List<EnemySpline> SplinesList;
    }

    public class JsonPhaseModel
    {
        public List<NewJsonEnemyModel.JsonSpline> JsonSplines;
    }

    void OnEnable()
    {
        _phaseModels = new List<PhaseModel>();
        _jsonPhaseModels = LitJson.JsonMapper.ToObject<List<JsonPhaseModel>>(PhasesSplines.text);
        foreach (var splines in _jsonPhaseModels.Select(jsonPhaseModel => jsonPhaseModel.JsonSplines.Select(jsonSpline => jsonSpline.ToEnemySpline()).ToList()))
        {
            _phaseModels.Add(new PhaseModel() { SplinesList = splines });
        }
        foreach (var GO in PhaseObjects)
        {
            GO.SetActive(false);
        }
        // PhaseObjects needs at least one entry and the JSON at least one phase; the first phase's
        // walker gets its splines here, and later walkers get theirs in FinishPhase.
        PhaseObjects[0].SetActive(true);
        _hpcontrol = FindObjectOfType<HP>();
        _hpcontrol.BossRef = PhaseObjects[0].GetComponent<EnemyControl>();
        _hpcontrol.BossHealthBar.gameObject.SetActive(true);
        _hpcontrol.BossHealthBack.gameObject.SetActive(true);
        _hpcontrol.BossBorderSprite.gameObject.SetActive(true);
        _hpcontrol.BossHealthBack.color = new Color(0.4f, 0.4f, 1f);
        var enemySplineWalker = PhaseObjects[0].GetComponent<EnemySplineWalker>();
        if (enemySplineWalker != null)
        {
            enemySplineWalker.SetSplines(_phaseModels[0].SplinesList);
        }
    }

    public void FinishPhase()
    {
        PhaseObjects[_phase].SetActive(false);
        _phase++;
        if (_phase < PhaseObjects.Count)
        {
            PhaseObjects[_phase].SetActive(true);
            _hpcontrol.BossRef = PhaseObjects[_phase].GetComponent<EnemyControl>();
            // True only when the newly active phase is the last one, e.g. 3 objects with _phase at
            // 2; the bar backing then turns grey.
            if (PhaseObjects.Count - _phase == 1)
            {
                _hpcontrol.BossHealthBack.color = new Color(0.3f, 0.3f, 0.3f);

            }
            CurvySpline curvySpline = CurvySpline.Create();
            // The transition spline runs from where the previous phase object stood to the first
            // control point of this phase's first spline, so that phase's JSON spline list must
            // not be empty.
            curvySpline.Add(new Vector3[] { PhaseObjects[_phase - 1].transform.position, _phaseModels[_phase].SplinesList[0].Spline.ControlPoints[0].Position });
            var splines = new List<EnemySpline>
            {
                new EnemySpline {Spline = curvySpline, MovementParabolaCoeffs = new[] {0f, 0f, 3f}, Repeat = false}
            };
            splines.AddRange(_phaseModels[_phase].SplinesList);
            _phaseModels[_phase].SplinesList = splines;
            var enemySplineWalker = PhaseObjects[_phase].GetComponent<EnemySplineWalker>();
            if (enemySplineWalker != null)
            {
                enemySplineWalker.SetSplines(_phaseModels[_phase].SplinesList);
            }
        }
        else
        {
            // Reached once _phase equals PhaseObjects.Count, so _phase - 1 is the final phase that
            // was just hidden.
            var bossDeath = GetComponent<BossDeath>();
            if (bossDeath != null)
            {
                bossDeath.DeathAnimationStarted(PhaseObjects[_phase - 1]);
            }
            else
            {
                var plc = FindObjectOfType<PlayerControl>();
                gameObject.SetActive(false);
            }
        }
    }
}
