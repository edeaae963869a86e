/*
 * Shows a before-and-after value pair with the same unit label on both sides.
 */
using UnityEngine;

public class ValueChange : MonoBehaviour
{

    [SerializeField]
    private UILabel fromNumber;

    [SerializeField]
    private UILabel toNumber;

    [SerializeField]
    private UILabel fromUnit;

    [SerializeField]
    private UILabel toUnit;


    // Use this for initialization
    public void Initialize()
    {

    }

    public void SetValue( ulong fromValue, ulong toValue )
    {
        fromNumber.text = fromValue.ToString();
        toNumber.text = toValue.ToString();
    }

    public void SetValueF( float fromValue, float toValue )
    {
        // "F3" always shows three decimals, so 4.5 appears as 4.500.
        fromNumber.text = fromValue.ToString( "F3" );
        toNumber.text = toValue.ToString( "F3" );
    }

    public void SetUnitText( string unitText )
    {
        fromUnit.text = unitText;
        toUnit.text = unitText;
    }

}
