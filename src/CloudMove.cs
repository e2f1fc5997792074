/*
 * Cloud variant of the layer mover: after the scroll period it shrinks its speed by a fixed factor
 * per frame but keeps drifting at about 0.02 of Speed.
 */
using UnityEngine;

class CloudMove : BackgroundMover {
	public void Update() {
        if (Time.time - _startTime < PlayerInfoBuffer.LevelData.MoveTimer - 50)
        {
            _cachcedTransform.localPosition += Speed * Time.deltaTime;
        }
        else
        {
            if (_truespeed > 0.02)
            {
                // 1.00034 equals 1 + (1/60)/49, so at 60 fps it matches BackgroundMover's decay;
                // at other frame rates the slowdown per second differs.
                _truespeed = _truespeed / 1.00034f;
            }
            _cachcedTransform.localPosition += Speed * _truespeed * Time.deltaTime;
        }
    }
}
