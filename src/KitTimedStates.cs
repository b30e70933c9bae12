using UnityEngine;

// =====================================================
/// <summary>
/// Stores a reference to a function with zero parameters that returns an int
/// </summary>
public delegate int Delegate_int_void();

/// <summary>
/// Stores a reference to a function with zero parameters that returns nothing
/// </summary>
public delegate void Delegate_void_void();

public delegate void KitTimedStatesDelegateEnd();

public class KitTimedStates : KitEnable {

	public float m_fValue;
	public float m_fValueStep;
	public float m_fValueLimit;
	public bool m_bLimitSignPositive;
	public Delegate_void_void m_DelegateOnEnd;

	private KitTimedStatesDelegateEnd m_DelegateOnEnd2;


	public void stop() {
		disable();
	}

	public void setDelegates(KitTimedStatesDelegateEnd func_) {
		m_DelegateOnEnd2 = func_;
	}

	public void update() {
		if(!bEnabled)
			return;

		// The step is added or subtracted by direction, so it should be given as a positive
		// magnitude.
		if(m_bLimitSignPositive)
			m_fValue += m_fValueStep;
		else
			m_fValue -= m_fValueStep;
		if(m_bLimitSignPositive) {
			if(m_fValue >= m_fValueLimit) {
				// Both end delegates fire before disable(), so either one may call set() again,
				// yet disable() then stops the new run.
				if(m_DelegateOnEnd != null)
					m_DelegateOnEnd();
				if(m_DelegateOnEnd2 != null)
					m_DelegateOnEnd2();
				disable();  
			}
		} else {
			if(m_fValue <= m_fValueLimit) {
				if(m_DelegateOnEnd != null)
					m_DelegateOnEnd();
				if(m_DelegateOnEnd2 != null)
					m_DelegateOnEnd2();
				disable();  
			}
		}
	}

	public void set(float value_, float step_, float limit_) {
		m_fValue = value_;
		m_fValueStep = step_;
		m_fValueLimit = limit_;
		// Direction is fixed when set() is called; when limit equals value the direction is
		// negative, so the end fires on the first update.
		m_bLimitSignPositive = (m_fValueLimit-m_fValue) > 0;
		enable();
    }
}
