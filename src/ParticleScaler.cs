/*
 * Keeps the particle systems under this object sized to a tracked object's scale. Each frame it
 * multiplies the tracked object's x scale by scaleFudge and applies the result to every child
 * system's start size and start speed. It works from values captured once on first use, so the
 * scaling never compounds. SetObjectToTrackScale must be called first; until then, each frame only
 * logs an error.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleScaler : MonoBehaviour 
{
	public int zRotation;
	[Range(0.1f, 10.0f)]
	public float scaleFudge = 1.0f;

	private List<float> _startSizes;
	private List<float> _startSpeeds;
    private ParticleSystem[] _particleSystems;
	private GameObject _trackObject;
	
	void Awake () 
	{
	}
	
	public void Update() 
	{
		UpdateScale();
	}
	
	private void InitParticleSystems()
	{
		if (_particleSystems == null)
		{
			_particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
			_startSizes = new List<float>(_particleSystems.Length);
			_startSpeeds = new List<float>(_particleSystems.Length);
			foreach(ParticleSystem ps in _particleSystems)
			{
				_startSizes.Add(ps.startSize);
				_startSpeeds.Add(ps.startSpeed);
			}
		}
	}
	
	private void UpdateScale()
	{
		if (_trackObject == null)
		{
			Debug.LogError(gameObject.name + " must have an object to track scale!");
			return;
		}
		
		int psCounter = 0;
        InitParticleSystems();
		foreach (ParticleSystem ps in _particleSystems)
		{
			// A start size of 0.5 with an x scale of 2 and a fudge of 1.5 becomes 1.5.
			ps.startSize = _startSizes[psCounter] * _trackObject.transform.localScale.x * scaleFudge;
			ps.startSpeed = _startSpeeds[psCounter] * _trackObject.transform.localScale.x * scaleFudge;
			++psCounter;
		}
	}
	
	public void SetObjectToTrackScale(GameObject trackObject)
	{
		if (trackObject == null)
		{
			Debug.LogError("Attempting to track null GameObject for " + gameObject.name);
			return;
		}
		
		_trackObject = trackObject;
	}
}
