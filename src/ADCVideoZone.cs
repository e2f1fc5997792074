/*
 * Pairs a zone id string with its ADCVideoZoneType; the constructor sets both together.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class ADCVideoZone
{
	public ADCVideoZoneType zoneType;
	public string zoneId = string.Empty;
	
	public ADCVideoZone(string newZoneId, ADCVideoZoneType newVideoZoneType)
	{
		zoneId = newZoneId;
		zoneType = newVideoZoneType;
	}
}
