/*
 * Holds one tracked event, checks its fields, and formats them as a debug string or as the
 * query-string fragment added to a tracking request.
 */
using System;

public class GoogleAnalyticsEvent
{
	public string eventCategory;
	public string eventAction;
	public string eventLabel;
	public int eventValue;
	
	// Returns true if empty or required-set values dont return empty values
	public bool IsValid()
	{
		// allow empty to be used as no analytics case 
		if( eventCategory == null && eventAction == null && eventLabel == null && eventValue == 0 )
		{
			// Empty strings don't match this null check; they fall through and fail below.
			return true;
		}
		if( string.IsNullOrEmpty(eventCategory) || string.IsNullOrEmpty(eventAction) )
		{
			return false;
		}
		// Event value must be non-negative.
		if( eventValue < 0 )
		{
			return false;
		}
		return true;
	}
	
	public string ToString()
	{
		return "Category:" + eventCategory + "::Action:" + eventAction + "::Label:" + eventLabel + "::Value:" + eventValue;
	}
	public string ToWWW()
	{
		if( string.IsNullOrEmpty(eventCategory) || string.IsNullOrEmpty(eventAction) )
		{
			// An all-unset event therefore adds no fragment to the request.
			return String.Empty;
		}
		return "&ec="+eventCategory+"&ea="+eventAction+"&el="+eventLabel+"&ev="+eventValue;
	}
}
