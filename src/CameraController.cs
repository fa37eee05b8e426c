/*
 * Shakes the attached camera for half a second when the player takes damage, then puts it back
 * where it started. A damage event starts a shake only while idle. Each Update during a shake
 * nudges the camera by a random sideways step and a sine-shaped vertical step, and a death or
 * pause event stops the shake and restores the saved position.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraController : MonoBehaviour
{
	public const float SHAKE_DURATION = 0.5f;
	public const float SHAKE_HEIGHT_START = 0.011f;
	public const float SHAKE_HEIGHT_DELTA = 0.2f;

	public float m_shakeFrequence = 50.0f;
	public float m_xDelta = 0.005f;

	private State m_shakeState = State.IDLE;
	private float m_shakeTimer;
	private float m_frequencyMultiplier;
	private float m_shakeHeight;
	private Vector3 m_originalCameraPos;

	private enum State
	{
		MENU,
		IDLE,
		SHAKING
	}

	private void OnEnable()
	{
		EventManager.OnPlayerTookDamage += HandleEventManagerOnPlayerTookDamage;
		EventManager.OnPlayerDied += OnPlayerDied;
		EventManager.OnGamePaused += OnGamePaused;
	}

	private void OnDisable()
	{
		EventManager.OnPlayerTookDamage -= HandleEventManagerOnPlayerTookDamage;
		EventManager.OnPlayerDied -= OnPlayerDied;
		EventManager.OnGamePaused -= OnGamePaused;
	}

	private void Update()
	{
		switch (m_shakeState)
		{
			case State.IDLE:
				break;
			case State.SHAKING:
				UpdateShaking();
				break;
		}
	}
	
	public void StartShaking()
	{
		m_originalCameraPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
		ResetShakeValues();
		m_shakeState = State.SHAKING;
	}

	private void UpdateShaking()
	{
		if(m_shakeTimer < SHAKE_DURATION)
		{
			// Translate moves in the camera's local space and the steps add up, so the start
			// position is restored at the end. Example: height 0.011 and frequency 50 give a peak
			// step of 0.011 at about 0.031 s, and 0.5 s covers about four cycles.
			gameObject.transform.Translate(UnityEngine.Random.Range(-m_xDelta, m_xDelta), m_shakeHeight * Mathf.Sin(m_shakeTimer * m_shakeFrequence), 0);
			m_shakeTimer += Time.deltaTime;
		}
		else
		{
			gameObject.transform.position = m_originalCameraPos;
			m_shakeState = State.IDLE;
		}
	}

	private void ResetShakeValues()
	{
		m_shakeTimer = 0f;
		m_shakeHeight = SHAKE_HEIGHT_START;
		m_frequencyMultiplier = 0;
	}

	private void HandleEventManagerOnPlayerTookDamage( PlayerWall wall)
	{	
		if(m_shakeState == State.IDLE)
		{
			StartShaking();
		}
	}
	
	private void OnPlayerDied ()
	{
		if(m_shakeState == State.SHAKING)
		{
			gameObject.transform.position = m_originalCameraPos;
		}
		m_shakeState = State.IDLE;
	}

	private void OnGamePaused(bool pause)
	{
		if(m_shakeState == State.SHAKING)
		{
			gameObject.transform.position = m_originalCameraPos;
			m_shakeState = State.IDLE;
		}
	}
}
