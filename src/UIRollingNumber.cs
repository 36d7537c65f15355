/*
 * Animates a number toward a target in steps and reports each value through m_onRollingNumber, so
 * the subscriber does the actual text update. UpdateNumber first snaps any unfinished roll to its
 * old target. It then starts a coroutine that adds a fixed step every m_rollingDuration seconds
 * until the target is reached and m_onRollingFinished fires. SetNumber jumps straight to the
 * value.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(DaldanexText))]
public class UIRollingNumber : MonoBehaviour
{
	/// <summary>
	/// 更新数值事件
	/// </summary>
	public Action<float> m_onRollingNumber;
	/// <summary>
	/// 更新数值结束事件
	/// </summary>
	public Action m_onRollingFinished;
	/// <summary>
	/// 整个数值更新时长
	/// </summary>
	public float m_duration;
	/// <summary>
	/// 每次数值更新时长
	/// </summary>
	public float m_rollingDuration;

	private DaldanexText m_numberText;
	
	///目标数值
	private float m_targetNumber;
	///当前数值
	private float m_curNumber;
	
	///更新的速度
	private float m_rollingSpeed;
	///目标数值-当前数值的差值
	private float m_numberDiff;
	
	private void Awake()
	{
		
	}
	/// <summary>
	/// 数值更新协程
	/// </summary>
	private IEnumerator RollingNumber()
	{
		while(m_curNumber != m_targetNumber)
		{
			float step = 0;
			// Each step is at least 1 in size and the result is clamped to the target, so the loop
			// ends exactly on it. Example: 0 to 10 at speed 0.5 steps by 1 and takes 10 steps.
			if(m_rollingSpeed > 0)
			{
				step = Mathf.Max(1,m_rollingSpeed);
			}
			else if(m_rollingSpeed < 0)
			{
				step = Mathf.Min(-1,m_rollingSpeed);
			}
			float nextNumber = m_curNumber + step;
			if(m_numberDiff > 0)
			{
				nextNumber = Mathf.Min(nextNumber,m_targetNumber);
			}
			else if(m_numberDiff < 0)
			{
				nextNumber = Mathf.Max(nextNumber,m_targetNumber);
			}
			
			m_curNumber = nextNumber;
			
			SetText(m_curNumber);
			
			yield return new WaitForSeconds(m_rollingDuration);
		}
		if(m_onRollingFinished != null)
		{
			m_onRollingFinished();
		}
	}
	/// <summary>
	/// 更新数值
	/// </summary>
	/// <param name="targetNumber">Target number.</param>
	public void UpdateNumber(float targetNumber)
	{
		StopLastRolling();
		
		m_targetNumber = targetNumber;
		
		m_numberDiff = m_targetNumber - m_curNumber;
		
		// The difference is spread over m_duration/m_rollingDuration steps. Example: duration 1
		// and rolling 0.05 give 20 steps, so 0 to 100 moves 5 per step.
		m_rollingSpeed = m_numberDiff / (m_duration / m_rollingDuration);
		
		// On an inactive object nothing rolls and no finish callback fires; the next call snaps to
		// this target.
		if(gameObject.activeInHierarchy)
		{
			//启动数值更新协程
			StartCoroutine("RollingNumber");
		}
	}
	/// <summary>
	/// 直接设置数值
	/// </summary>
	/// <param name="targetNumber"></param>
	public void SetNumber(float targetNumber)
	{
		StopLastRolling();
		
		m_targetNumber = targetNumber;
		m_curNumber = m_targetNumber;
		SetText(m_curNumber);
	}
	/// <summary>
	/// 数值更新协程停止
	/// </summary>
	private void StopLastRolling()
	{
		StopCoroutine("RollingNumber");
		if(m_curNumber != m_targetNumber)
		{
			m_curNumber = m_targetNumber;
		}
		SetText(m_curNumber);
	}
	/// <summary>
	/// 更新Text及相关事件
	/// </summary>
	/// <param name="number"></param>
	private void SetText(float number)
	{
		if(m_onRollingNumber != null)
		{
			m_onRollingNumber(number);
		}
	}
}
