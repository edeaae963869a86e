/*
 * Builds the tappable areas of a map from sprite-sheet JSON. Each frame entry becomes one Area,
 * with its image rect, collider and position set from the entry and its ID parsed from the frame
 * name. The class tracks the one selected area and the list of selectable areas.
 * BuildSelectableAreaList rebuilds that list from the occupied areas and their linked neighbours
 * in area master data, and OccupyArea updates it when one area is conquered. Selection changes by
 * tap, which also opens the info window, by ID, or by cycling through the selectable list.
 * CanBattle answers from that same list.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using LitJson;

/// <summary>
/// エリアのスプライトを格納するエリア
///  
/// 使用方法は
///  
/// 1.TexturePackerでTrimを切らずにアトラスファイルをつくる
/// 2.アトラスファイルが参照している画像ファイルを色変（乗算）できるように変更
/// 3.Aseprite等でエリア上の背景を加算表示になるスプライトの作成
/// 4.AtlasMaker等でCアトラスファイルを作り作成した(Spriteシート名).jsonを添付
/// </summary>
public class AreaMap : MonoBehaviour
{

    //JsonDataファイル
    [SerializeField] private TextAsset mapSettingData;

    //エリアのプレハブ
    [SerializeField] private GameObject areaPrefab;

    //選択状態の制御のためのフラグ
    public bool LockTapSelect;

    //選択しているエリアObj
    private Area m_nowSelectedArea;

    //エリア達
    private List< Area > areas = new List< Area >();

    //選択対象リスト
    private List< Area > selectableAreaList = new List<Area>();

    //コントローラ
    private MapController Controller;

    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="controller"> マップコントローラ</param>
    public void Initialize( MapController controller )
    {
        Controller = controller;

        //エリア設定用jsonデータから必要なデータを作成
        JsonData jsonData = LitJson.JsonMapper.ToObject( mapSettingData.text );

        // Only the first member of the JSON root is read; each of its entries is one frame keyed
        // by its file name, with frame, sourceSize and spriteSourceSize objects.
        foreach ( DictionaryEntry map in (IDictionary) jsonData[ 0 ] )
        {
            GameObject area = Instantiate( areaPrefab ) as GameObject;

            //エリアの親に追加
            area.transform.parent     = gameObject.transform;
            // Setting transform.parent keeps the world scale, so the local scale is reset to 1 to
            // match the map's own scale.
            area.transform.localScale = new Vector3( 1, 1, 1 );

            Area areaScript = area.GetComponent< Area >();
            BoxCollider areaCollider = area.GetComponentInChildren< BoxCollider >();

            JsonData spriteData = map.Value as JsonData;
            JsonData spriteFrame = spriteData[ "frame" ];
            JsonData spriteSourceSize = spriteData[ "sourceSize" ];
            JsonData spriteSpriteSourceSize = spriteData[ "spriteSourceSize" ];

            //エリアIDを設定するためファイル名を _ と . で分割する
            string[] strings = ( ( string )map.Key ).Split( '_', '.' );

            //分割文字列の何個目がエリアID
            areaScript.areaID = int.Parse( strings[ 2 ] );

            //画像の設定
            UI2DSprite areaUISprite = areaScript.areaImage.GetComponent<UI2DSprite>();
            
            areaUISprite.width = ( int )spriteFrame[ "w" ];
            areaUISprite.height = ( int )spriteFrame[ "h" ];

            // The JSON measures y from the top of the sheet, while Sprite.Create rects start at
            // the bottom. On a 1024-pixel-high texture, a frame at y 100 with h 200 becomes rect y
            // 724. The texture is taken from the prefab's current sprite, so the prefab must
            // already point at the atlas texture.
            Rect rect = new Rect( ( int )spriteFrame[ "x" ], 
                                 areaUISprite.sprite2D.texture.height - ( int )spriteFrame[ "y" ] - ( int )spriteFrame[ "h" ],
                                ( int )spriteFrame[ "w" ],
                                ( int )spriteFrame[ "h" ] );
            // A pivot of Vector2.zero puts the new sprite's origin at its bottom-left corner.
            areaUISprite.sprite2D = Sprite.Create( areaUISprite.sprite2D.texture, rect, Vector2.zero );


            //エリアのコライダー
            areaCollider.size = new Vector3( (int)spriteFrame[ "w" ], (int)spriteFrame[ "h" ], 0 );

            //エリアの配置
            area.transform.localPosition = new Vector3( ( int )spriteSpriteSourceSize[ "x" ] + ( int )spriteSpriteSourceSize[ "w" ] / 2 - ( int )spriteSourceSize[ "w" ] / 2,
                                                        ( int )spriteSourceSize[ "h" ] - ( int )spriteSpriteSourceSize[ "y" ] - ( int )spriteSpriteSourceSize[ "h" ] / 2 - ( int )spriteSourceSize[ "h" ] / 2,
                                                        0 );
            
            // Areas keep JSON entry order, which is the order BuildSelectableAreaList scans them.
            areas.Add( areaScript );
        }

        //エリアの初期化
        foreach ( var area in areas )
        {
            area.Initialize( this );
            // Every area's double tap goes to OnDoubleTap, which only toggles the controller's
            // zoom.
            area.onDoubleTap = OnDoubleTap;
        }

        // Only BuildSelectableAreaList and OccupyArea fill this list. If it has entries here,
        // SelectAreaInternal with nothing selected picks index 0.
        if ( selectableAreaList.Count > 0 ) {
            SelectAreaInternal( true );
        }

        LockTapSelect = false;
    }

    /// <summary>
    /// エリアの場所取得
    /// </summary>
    /// <param name="areaId">エリアID</param>
    /// <returns>位置</returns>
    public Vector3 GetAreaPosition( int areaId )
    {
        Area area = areas.Find( x => x.areaID == areaId );
        
        // The returned position is local to this map object; areaId must match a loaded area,
        // because Find returns null otherwise.
        return area.transform.localPosition;

    }

    /// <summary>
    /// ダブルタブ(ズーム処理)
    /// </summary>
    private void OnDoubleTap()
    {
        Controller.ToggleZoom();
    }

    /// <summary>
    /// 選択処理
    /// </summary>
    /// <param name="nextSelectedArea">次に選択するAreaObj</param>
    private void SelectAeraInternalSub(Area nextSelectedArea)
    {
        if (m_nowSelectedArea != null)
        {
            // 未選択状態に変更する
            m_nowSelectedArea.OnUnselected();
            // Selecting raises the sprite depth by one so it draws in front, and unselecting
            // lowers it by one, so each sprite returns to its original depth.
            m_nowSelectedArea.GetComponentInChildren<UISprite>().depth--;

            // 最終選択リストから外す
            m_nowSelectedArea = null;
        }

        m_nowSelectedArea = nextSelectedArea;
        // Unity's bool conversion treats null as false, so passing null simply leaves nothing
        // selected.
        if (m_nowSelectedArea)
        {
            // 選択状態に変更する
            m_nowSelectedArea.OnSelected();
            m_nowSelectedArea.GetComponentInChildren<UISprite>().depth++;   //選択中のareaが一番手前に表示されるようにする
        }
    }

    /// <summary>
    /// エリアの"ID"を基に選択処理
    /// </summary>
    /// <param name="area">選択AreaObj</param>
    public void OnSelectByAreaID( Area area )
    {
        // While LockTapSelect is set, taps are dropped; otherwise the tapped area is selected
        // whether or not it is selectable, and the info window opens.
        if ( LockTapSelect )
        {
            return;
        }

        SelectAeraInternalSub( area );

        //確認ウィンドウを開く
        Controller.OnOpenAreaInfoWindow();
    }

    /// <summary>
    /// Selects without opening the info window; an ID that matches no area changes nothing.
    /// </summary>
    public void SelectAreaByAreaID( int areaId )
    {
        Area area = areas.Find( x => x.areaID == areaId );
        if ( area != null )
        {
            SelectAeraInternalSub( area );
        }
    }


    /// <summary>
    /// 選択状態を次にする
    /// </summary>
    public void OnSelectForward()
    {
        SelectAreaInternal( true );
    }

    /// <summary>
    /// 選択状態を前にする
    /// </summary>
    public void OnSelectBackward()
    {
        SelectAreaInternal( false );
    }

    /// <summary>
    /// 現在選択しているエリア取得
    /// </summary>
    /// <returns></returns>
    public Area GetNowSelectedArea()
    {
        return m_nowSelectedArea;
    }

    /// <summary>
    /// 制覇したエリアを選択できる場所から除外
    /// </summary>
    /// <param name="areaID"></param>
    public void OccupyArea( int areaID )
    {
        Area area = areas.Find( x => x.areaID == areaID );

        // An ID that matches no area is ignored.
        if ( area )
        {
            area.OnOccupy(true, true);

            // The lists change only if the area reports itself occupied after OnOccupy. It leaves
            // the selectable list, and its unoccupied neighbours are added once each, so no full
            // rebuild is needed.
            if ( area.isOccupiedArea() )
            {
                selectableAreaList.Remove( area );

                //制覇した場所に対して移動できるエリアを選択できるように
                AreaMasterData areaData = GameModel.Instance.AreaMaster.GetData( area.areaID );
                foreach (int linkedAreaId in areaData.LinkedAreaIDs) {
                    Area linkedArea = areas.Find(t => t.areaID == linkedAreaId);
                    if (linkedArea != null && !linkedArea.isOccupiedArea() && !selectableAreaList.Contains(linkedArea))
                    {
                        linkedArea.OnSelectable(true);
                        selectableAreaList.Add(linkedArea);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 戦闘可能かどうか
    /// </summary>
    /// <param name="areaID">エリアID</param>
    /// <returns>true:可能</returns>
    public bool CanBattle( int areaID )
    {
        // An area can be fought only while it is in selectableAreaList, so this reflects the last
        // BuildSelectableAreaList or OccupyArea call.
        return selectableAreaList.Find( x => x.areaID == areaID ) != null;
    }

    /// <summary>
    /// 選択処理まとめ元
    /// </summary>
    /// <param name="isForward">逆順</param>
    private void SelectAreaInternal( bool isForward )
    {
        // With nothing selectable, the current selection is cleared instead of indexing an empty
        // list.
        if ( selectableAreaList.Count <= 0 ) {
            // エラー！何かしら選択できるようになっているはず
            SelectAeraInternalSub( null );
            return;
        }

        int selectableIndex = 0;
        int nextSelectableIndex = 0;

        // 現在位置を探す
        if ( m_nowSelectedArea != null && selectableAreaList.Contains( m_nowSelectedArea ) )
        {
            // Adding Count before stepping keeps backward moves non-negative. With 3 entries,
            // backward from 0 gives (0+3-1)%3 = 2, and forward from 2 gives (2+3+1)%3 = 0. When
            // the current selection is null or no longer listed, the index stays 0 and the first
            // entry is chosen.
            selectableIndex = selectableAreaList.IndexOf( m_nowSelectedArea );
            
            if ( isForward )
            {
                nextSelectableIndex = ( selectableIndex + selectableAreaList.Count + 1 ) % selectableAreaList.Count;
            }
            else
            {
                nextSelectableIndex = ( selectableIndex + selectableAreaList.Count - 1 ) % selectableAreaList.Count;
            }
        }

        SelectAeraInternalSub( selectableAreaList[ nextSelectableIndex ] );
    }

    /// <summary>
    /// 選択可能
    /// 可能なエリアリストを生成
    /// </summary>
    public void BuildSelectableAreaList()
    {
        int i = 0;
        for ( i = 0; i < areas.Count; ++i ) {
            // Every area is first marked unselectable, and the list is then refilled from scratch.
            areas[ i ].OnUnselectable( false );
        }
        selectableAreaList.Clear();

        // 未占領
        // 制覇していて接続できる箇所を列挙（未制覇）
        for ( i = 0; i < areas.Count; ++i ) {
            var area = areas[ i ];

            // Only occupied areas add entries. Linked areas that are occupied or already listed
            // are skipped, so each appears once, in scan and link order, which is the order
            // forward and backward cycling follows.
            if ( area.isOccupiedArea() )
            {
                //制覇した場所に対して移動できるエリアを選択できるように
                AreaMasterData areaData = GameModel.Instance.AreaMaster.GetData( area.areaID );
                foreach ( int linkedAreaId in areaData.LinkedAreaIDs ) {
                    Area linkedArea = areas.Find( t => t.areaID == linkedAreaId );
                    if ( linkedArea != null && !linkedArea.isOccupiedArea() && !selectableAreaList.Contains( linkedArea ) ) {
                        linkedArea.OnSelectable( false );
                        selectableAreaList.Add( linkedArea );
                    }
                }
            }
        }
    }
}
