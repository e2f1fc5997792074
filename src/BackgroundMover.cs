/*
 * Scrolls a layer at constant Speed until MoveTimer minus 50 seconds have passed since Start, then
 * slows it each frame until it stops.
 */
using UnityEngine;

class BackgroundMover : MonoBehaviour
{ 
	public Vector3 Speed;
	protected Transform _cachcedTransform;
    protected float _startTime;
    protected float _truespeed = 1.0f;
    public bool debug = false;

	public void Start()
	{
		_cachcedTransform = transform;
        _startTime = Time.time;
	}

	public void Update()
	{
        if (debug)
        {
            Debug.Log(Speed);
        }
	    if (Time.time - _startTime < PlayerInfoBuffer.LevelData.MoveTimer - 50)
	    {
            _cachcedTransform.localPosition += Speed * Time.deltaTime;
	    }
        else if (_truespeed > 0.0001)
	    {
            // Dividing by 1 + dt/49 gives a decay time constant of about 49 seconds at any frame
            // rate, so the factor reaches 0.0001 and movement stops after roughly 49 × ln(10000) ≈
            // 450 seconds.
            _truespeed = _truespeed / (1 + Time.smoothDeltaTime / 49f);

            _cachcedTransform.localPosition += Speed * _truespeed * Time.deltaTime;
	    }
	}
}
