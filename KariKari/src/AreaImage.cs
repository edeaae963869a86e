/*
 * Tints an area with an NGUI TweenColor according to three flags: occupied, selected and
 * selectable. Each public setter passes its new flag and the other two stored flags to
 * SetColorInternal, which picks a from/to color pair, and only then stores the new flag.
 * SetImageColor adds the TweenColor component the first time it is needed and reuses it after
 * that.
 */
using UnityEngine;

public class AreaImage : MonoBehaviour
{
	[SerializeField]
	private Color m_selectedColor;
	[SerializeField]
	private Color m_occupiedColor;
	[SerializeField]
	private Color m_normalColor;
	[SerializeField]
	private Color m_selectableColor;

	private bool m_isOccupied; //점령여부
	private bool m_isSelected; //선택여부
	private bool m_isSelectable; //선택가능여부

	private TweenColor m_tweenColor; //UI에 붙어있는 Tween Color Component

	/// <summary>
	/// Selected states ping-pong between the two colors every 0.5 seconds and ignore isAnimate;
	/// other states play once over 1 second.
	/// </summary>
	private void SetImageColor(Color colorTo, Color colorFrom, bool isPingPong = false, bool isAnimate = true)
	{
		if (this.m_tweenColor == null)
		{
			m_tweenColor = gameObject.AddComponent<TweenColor>();
		}

		m_tweenColor.to = new Color(colorTo.r, colorTo.g, colorTo.b, colorTo.a);
		m_tweenColor.from = new Color(colorFrom.r, colorFrom.g, colorFrom.b, colorFrom.a);
		if (isPingPong)
		{
			m_tweenColor.style = UITweener.Style.PingPong;
			m_tweenColor.duration = 0.5f;
		}
		else
		{
			m_tweenColor.style = UITweener.Style.Once;
			m_tweenColor.duration = 1.0f;
			// A factor of 0 runs the tween from colorFrom to colorTo, while 1 starts it at the
			// end, so colorTo shows with no visible fade.
			if (isAnimate)
			{
				m_tweenColor.tweenFactor = 0.0f;
			}
			else
			{
				m_tweenColor.tweenFactor = 1.0f;
			}
		}
		m_tweenColor.Play();
	}

	// 점령여부, 선택여부, 선택가능여부를 파라미터로 받아서
	private void SetColorInternal(bool isOccupied, bool isSelected, bool isSelectable, bool isAnime = true)
	{
		// Occupation overrides selectability: once occupied, only selection still changes the
		// color.
		if (!isOccupied)
		{

			if (isSelectable)
			{
				if (isSelected)
				{
					SetImageColor(m_selectedColor, m_selectableColor, true, isAnime);
				}
				else
				{
					SetImageColor(m_selectableColor, m_normalColor, false, isAnime);
				}
			}
			else
			{
				if (isSelected)
				{
					SetImageColor(m_selectedColor, m_normalColor, true, isAnime);
				}
				else
				{
					SetImageColor(m_normalColor, m_normalColor, false, isAnime);
				}
			}
		}
		else
		{
			if (isSelected)
			{
				SetImageColor(m_selectedColor, m_occupiedColor, true, isAnime);
			}
			else
			{
				SetImageColor(m_occupiedColor, m_selectableColor, false, isAnime);
			}
		}
	}

	public void SetSelected(bool isSelected)
	{
		// Selection changes never fade, because isAnime is always false here.
		SetColorInternal(this.m_isOccupied, isSelected, m_isSelectable, false);
		m_isSelected = isSelected;
	}

	public void SetOquiped(bool isOccupied, bool isAnime = true)
	{
		// Occupying goes straight to the occupied color and skips the selection check in
		// SetColorInternal.
		if (isOccupied)
		{
			SetImageColor(m_occupiedColor, m_selectableColor, false, isAnime);
		}
		else
		{
			this.SetColorInternal(isOccupied, m_isSelected, m_isSelectable, false);
		}
		
		m_isOccupied = isOccupied;
	}

	public void SetSelectable(bool isSelectable, bool isAnime = true)
	{
		SetColorInternal( m_isOccupied, m_isSelected, isSelectable, isAnime);
		m_isSelectable = isSelectable;
	}

	public bool isOccupied()
	{
		return m_isOccupied;
	}
}
