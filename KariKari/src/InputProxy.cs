/*
 * Turns the first touch into a per-frame state machine and movement vectors. UpdateState runs
 * before UpdateVector, so on the release frame the tap test still sees the last touched positions
 * before they are cleared. The states go None, then Press on the first touched frame, Drag while
 * held, Tap or Drop on release, and None again the frame after.
 */
using UnityEngine;

public class InputProxy : MonoBehaviour
{
    public Vector2[] AllPressPositions;

	public InputState State { get; private set; }
	public Vector2 InputVector { get; private set; }
	public Vector2 InputCommonVector { get; private set; }
	public Vector2 TapPosition { get; private set; }
    /// <summary>
    /// While locked, Update does nothing, so State and the vectors keep their last values.
    /// </summary>
    public bool Lock
    {
        get { return _isLock; }
        set
        {
            _isLock = value;
        }
    }

    private bool _isLock = false;

    private const float TapDistance = 50f;
    private const float MoveDistance = 10f;
    private Vector2 _startPosition = Vector2.zero;
    private Vector2 _oldPosition = Vector2.zero;
	private int _currentFingerId = -1;

	private void Update()
	{
        if (Lock)
        {
            return;
        }

		UpdateState();
		UpdateVector();
	}

	private void UpdateVector()
	{
		if (State == InputState.Drag || State == InputState.Press)
		{
			var currentPosition = GetPosition();
            AllPressPositions = GetPressPositions();//Get all pressed position when these input
			// Vector2.zero marks an unset start, so a touch exactly at screen origin counts as
			// unset.
			if (_startPosition == Vector2.zero)
			{
				_startPosition = currentPosition;
			}

			InputVector = currentPosition - _oldPosition;
			_oldPosition = currentPosition;
			// A zero delta keeps the previous unit direction rather than clearing it.
			if (InputVector.sqrMagnitude != 0)
			{
				InputCommonVector = InputVector / InputVector.magnitude;
			}
		}
		else
		{
			InputVector = Vector2.zero;
			InputCommonVector = Vector2.zero;
			_oldPosition = Vector2.zero;
			_startPosition = Vector2.zero;
            AllPressPositions = null;
		}
	}
	private void UpdateState()
	{
		if (IsDrag())
		{
			if (this.State == InputState.None)
			{
				this.State = InputState.Press;
			}
			else
			{
				this.State = InputState.Drag;
			}
		}
		else if (State != InputState.None)
		{
			if (this.State == InputState.Drag || this.State == InputState.Press)
			{
				// A release within 50 px of the start is a tap. From (100,100) to (130,120) gives
				// 1300 < 2500, a Tap at (130,120); ending at (160,100) gives 3600, a Drop.
				if ((_startPosition - _oldPosition).sqrMagnitude < TapDistance*TapDistance)
				{
					this.State = InputState.Tap;
					TapPosition = _oldPosition;
					return;
				}
			}
			if (this.State == InputState.Drag || this.State == InputState.Press)
			{
				this.State = InputState.Drop;
			}
			else
			{
				this.State = InputState.None;
			}
		}
	}

	private Vector2 GetPosition()
	{
		Vector2 nowPosition = Vector2.zero;
		if (Input.touchCount > 0)
		{
            Touch touch = Input.GetTouch(0);
			// A new finger id resets the previous position, so the first delta is zero. A later
			// touch reusing the id is caught by the zero check below, since release zeroed
			// _oldPosition.
			if (touch.fingerId != _currentFingerId)
			{
				// first touch.
				_currentFingerId = touch.fingerId;
				_oldPosition = touch.position;
			}
            nowPosition = touch.position;
		}
		if (_oldPosition == Vector2.zero)
		{
			_oldPosition = nowPosition;
		}
		return nowPosition;
	}

    private Vector2[] GetPressPositions()
    {
        // Two passes: count the touches that began this frame, then fill an array of that size;
        // returns null when none began.
        int countPressed = 0;
        //Count pressed finger number
        foreach (Touch touch in Input.touches)
            if (touch.phase == TouchPhase.Began)
            {
                countPressed++;
            }
        //Get all pressed position
        if (countPressed > 0)
        {
            Vector2[] pressedPosition = new Vector2[countPressed];
            int indexPressed = 0;
            foreach (Touch touch in Input.touches)
                if (touch.phase == TouchPhase.Began)
                {
                    pressedPosition[indexPressed] = touch.position;
                    indexPressed++;
                }

            return pressedPosition;
        }
        else 
        {
            return null;
        }
    }

	private bool IsDrag()
	{
		return Input.touchCount >0;
	}

	public bool IsMove()
	{
		if (IsDrag()) {
						// True only while touching and more than 10 px from the start, compared
						// squared against 100.
						return (_oldPosition - _startPosition).sqrMagnitude > MoveDistance * MoveDistance;
				}
		return false;
	}

	public bool IsTap()
	{
		if ((this.State == InputState.Tap) 
            || IsDrag())
		{
			return true;
		}
		return false;
	}

	public enum InputState
	{
		None,
		Press,
		Drag,
		Drop,
		Tap
	};
}
