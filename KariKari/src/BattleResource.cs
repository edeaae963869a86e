using UnityEngine;

public class BattleResource : MonoBehaviour {
    
    public Sprite m_winSprite { get; private set; }
    public Sprite m_loseSprite { get; private set; }

    void Awake() {
        m_winSprite = Resources.Load<Sprite>( "Sprite/win" );
        m_loseSprite = Resources.Load<Sprite>( "Sprite/lose" );
    }

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }
}
