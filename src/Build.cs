/*
 * Runs the garden editing screen. A top menu picks a mode: move, clean, put or copy. OnSelectField
 * then handles each tap on a Place tile according to that mode. InitSetting must run first,
 * because it gathers the Place components under fieldParent and builds itemBtnArrays, and later
 * methods index into both. The current mode in menu, the pending move source in moveId and putFlag
 * together decide what OnCloseMenu backs out of. Any edit sets changeFlag, which makes Hide open
 * the save dialog instead of going straight back to the build UI.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;
public class Build : MonoBehaviour {

    /****デバック用****/

    [SerializeField]
    bool debugFlag;

    /*****************/

    [SerializeField]
    bool changeFlag;

    #region MENUバー関連

    /// <summary>
    /// Disabled by setActiveStageBtns(false) when the edit menu opens, and enabled again when
    /// editing ends.
    /// </summary>
    [SerializeField]
    public UIButton[]   stageBtns;


    /***Menu表示用***/

    [SerializeField]
    BuildMenu           menu;

    //ボタンのメニュー
    [SerializeField]
    GameObject          menuBtns;
    /// <summary>
    /// Help panel that showHelp toggles and that OnMenu closes when a mode is chosen.
    /// </summary>
    [SerializeField]
    GameObject          help;
    [SerializeField]
    Transform           menuBtnsTrans;

    //メニュー表示
    [SerializeField]
    GameObject[]        menuObjs;
    /// <summary>
    /// Header bar shown while a mode is active; headerLB shows the mode name.
    /// </summary>
    [SerializeField]
    GameObject          header;

    //ヘッダーラベル
    [SerializeField]
    UILabel             headerLB;
    [SerializeField]
    UILabel             helpLB;
    /// <summary>
    /// Switches between HELP and CLOSE × so it matches the help panel's state.
    /// </summary>
    [SerializeField]
    UILabel             helpBtnLB;

    #endregion


    #region 庭の設置場所関連

    //place
    [SerializeField]
    public Place[]    places;

    #endregion


    #region 置物アイテム選択関連

    /// <summary>
    /// Per-category item buttons; InitSetting stores them in itemBtnArrays at the indices of their
    /// LayoutType.
    /// </summary>
    [SerializeField]
    SelectItem[]    itemPlantBtns,
                    itemSweetBtns,
                    itemOrnamentBtns,
                    itemCharaBtns;

    /// <summary>
    /// Five slots indexed by LayoutType value, so slot 0 (none) is left null.
    /// </summary>
    [SerializeField]
    public SelectItem[][]   itemBtnArrays;

    #endregion


    #region 場所別関連

    /// <summary>
    /// Index into fields of the field now in view; OnFieldMoveFinish updates it and CleanAll uses
    /// it.
    /// </summary>
    [SerializeField]
    int fieldNum;

    [SerializeField]
    Field[] fields;

    /// <summary>
    /// InitSetting collects the child Place components of this root, so the order of places follows
    /// the hierarchy.
    /// </summary>
    [SerializeField]
    Transform fieldParent;

    /// <summary>
    /// False while a field swipe runs, so CleanAll does nothing until OnFieldMoveFinish sets it
    /// back.
    /// </summary>
    [SerializeField]
    bool cleanFlag;

    #endregion


    #region 配置アイテム選択

    /// <summary>
    /// tempPage is the 1-based current page of the active tab and pageMax is its page count; OnPrev
    /// and OnNext stop at 1 and at pageMax.
    /// </summary>
    [SerializeField]
    int     tempPage,
            pageMax;

    /// <summary>
    /// True once an item is chosen in Put mode, while the player picks a tile; OnCloseMenu clears
    /// it before anything else.
    /// </summary>
    [SerializeField]
    bool    putFlag;

    [SerializeField]
    int         selectItemID;
    [SerializeField]
    ItemData    selectItemData;


    /***アイテム選択***/

    [SerializeField]
    int             tabNum;

    /// <summary>
    /// tabs, tabViews and tabCenters are all indexed through tabNum, which holds a LayoutType
    /// value.
    /// </summary>
    [SerializeField]
    UIButton[]      tabs;
    [SerializeField]
    GameObject[]    tabViews;

    [SerializeField]
    GameObject  selectDialog,
                selected;

    [SerializeField]
    UISprite    selectSP;

    [SerializeField]
    UILabel countLB,
            compLB,
            pageLB,
            maxPageLB;

    [SerializeField]
    UICenterOnChild[] tabCenters;
    /// <summary>
    /// Category of the active tab, set by OnTab.
    /// </summary>
    [SerializeField]
    public LayoutType nType = LayoutType.plant;

    // 移動対象のID
    [SerializeField]
    private int moveId = -1;

    #endregion

    /************************************************/

    #region 初期化

    public void InitSetting() {

        // Index 0 matches LayoutType.none, so only the four category centers report page changes.
        for ( int index = 1; index < tabCenters.Length; index++ ) {
            tabCenters[ index ].onFinished = OnTabMoveFinish;
        }

        //探してくる
        OnPlantTab();
        // OnSelectField indexes this array with a tile's placeId, so each placeId must equal the
        // tile's position here.
        places = fieldParent.GetComponentsInChildren<Place>();

        // setEnable(false) leaves rock tiles (itemID -1) enabled, so they can still be tapped
        // outside any mode to offer rock removal.
        for ( int i = 0; i < places.Length; i++ ) {
            places[ i ].confirmItem();
            places[ i ].setEnable( false );
        }

        // Sized 5 so that LayoutType values 1 to 4 index it directly.
        itemBtnArrays = new SelectItem[5][];
        itemBtnArrays[ 1 ] = itemPlantBtns;
        itemBtnArrays[ 2 ] = itemSweetBtns;
        itemBtnArrays[ 3 ] = itemOrnamentBtns;
        itemBtnArrays[ 4 ] = itemCharaBtns;


        // Each of these loops starts at 1, so element 0 of every button array is not touched here.
        for ( int i = 1; i < itemPlantBtns.Length; i++ ) {
            itemPlantBtns[ i ].changeCountInit();
        }

        for ( int i = 1; i < itemSweetBtns.Length; i++ ) {
            itemSweetBtns[ i ].changeCountInit();
        }

        for ( int i = 1; i < itemOrnamentBtns.Length; i++ ) {
            itemOrnamentBtns[ i ].changeCountInit();
        }

        for ( int i = 1; i < itemCharaBtns.Length; i++ ) {
            itemCharaBtns[ i ].changeCountInit();
        }
    }

    /// <summary>
    /// Reapplies each tile's look and reruns count setup, but unlike InitSetting it leaves tile
    /// enabling as it is.
    /// </summary>
    public void reset() {
        for ( int i = 0; i < places.Length; i++ ) {
            places[ i ].confirmItem();
        }

        for ( int i = 1; i < itemPlantBtns.Length; i++ ) {
            itemPlantBtns[ i ].changeCountInit();
        }

        for ( int i = 1; i < itemSweetBtns.Length; i++ ) {
            itemSweetBtns[ i ].changeCountInit();
        }

        for ( int i = 1; i < itemOrnamentBtns.Length; i++ ) {
            itemOrnamentBtns[ i ].changeCountInit();
        }

        for ( int i = 1; i < itemCharaBtns.Length; i++ ) {
            itemCharaBtns[ i ].changeCountInit();
        }
    }

    #endregion

    #region Menu遷移

    private void OnEnable() {
    }

    /// <summary>
    /// StartCoroutine by name needs the coroutine to keep the exact name MenuTween; the build UI
    /// and stage buttons are switched off while the menu shows.
    /// </summary>
    void Show() {
        StartCoroutine( "MenuTween" );
        GameManager.Instance.common.switchBuildUI( false );
        setActiveStageBtns( false );
    }

    /// <summary>
    /// If anything was edited, the save dialog opens instead of the build UI returning; the flag is
    /// cleared so the player is asked only once.
    /// </summary>
    void Hide() {
        setActiveStageBtns( true );

        if ( changeFlag ) {
            changeFlag = false;
            GameManager.Instance.common.showSaveDialog();
        } else {
            GameManager.Instance.common.switchBuildUI( true );
        }
    }

    #endregion


    #region ユーザー入力

    #region 場所移動

    /// <summary>
    /// Blocks CleanAll while the field swipes.
    /// </summary>
    public void OnFieldMoveStart() {
        Debug.Log( "OnFieldMoveStart" );
        cleanFlag = false;
    }

    /// <summary>
    /// Allows CleanAll again and records which field is now centered.
    /// </summary>
    public void OnFieldMoveFinish( int num ) {
        Debug.Log( "OnFieldMoveFinish" );
        cleanFlag = true;

        if ( num != fieldNum ) {
            fieldNum = num;
        }
    }

    #endregion

    #region Menu選択

    /// <summary>
    /// Only tiles holding an item (itemID &gt; 0) are enabled, because only those can be the source
    /// of a move.
    /// </summary>
    public void OnMove() {
        OnMenu( BuildMenu.Move );
        headerLB.text = "Move";
        for ( int i = 0; i < places.Length; i++ ) {
            places[ i ].confirmMove();
        }
    }

    /// <summary>
    /// Uses the same gating as Move: only tiles holding an item can be tapped to clear.
    /// </summary>
    public void OnClean() {
        OnMenu( BuildMenu.Clean );
        headerLB.text = "Clear";
        for ( int i = 0; i < places.Length; i++ ) {
            places[ i ].confirmMove();
        }
    }

    /// <summary>
    /// Tiles are left as they are; OnSelectItem enables them once an item is picked.
    /// </summary>
    public void OnPut() {
        OnMenu( BuildMenu.Put );
        headerLB.text = "Put";
    }

    public void OnCopy() {
        OnMenu( BuildMenu.Copy );
        headerLB.text = "Copy";
    }

    /// <summary>
    /// menuObjs is indexed by the enum value, so its elements must follow BuildMenu's order with
    /// None at 0. Choosing a mode hides the top buttons and closes help if it is open.
    /// </summary>
    void OnMenu( BuildMenu menu ) {
        this.menu = menu;
        menuObjs[ (int)menu ].SetActive( true );
        menuBtns.SetActive( false );
        header.SetActive( true );

        if ( help.activeSelf ) {
            help.SetActive( false );
            helpBtnLB.text = "HELP";
        }
    }

    /// <summary>
    /// Closes help if it is open; otherwise fills in the text for the current mode and opens it.
    /// </summary>
    public void showHelp() {
        if ( help.activeSelf ) {
            help.SetActive( false );
            helpBtnLB.text = "HELP";
        } else {
            switch ( menu ) {
                case BuildMenu.None:
                    helpLB.text = "庭を編集できます。\nメニューを選択してください";
                    break;
                case BuildMenu.Move:
                    // The -38 and -51 alignments pad lines two and three with trailing spaces to
                    // those widths.
                    helpLB.text = string.Format(
                        "{0}\n{1,-38}\n{2,-51}",
                        "設置中のアイテムを移動させることができます。",
                        "1.移動させたいアイテムを選択",
                        "2.移動先を選択"
                    );
                    break;
                case BuildMenu.Clean:
                    helpLB.text = "設置中アイテムをしまうことができます。\n"
                        + "※「全てしまう」を選択すると\n画面の設置中アイテムを全てしまいます。";
                    break;
                case BuildMenu.Put:
                    helpLB.text = "庭に置くアイテムを選べましょう。\n入手しているアイテムのみ\n置くことができます。";
                    break;
                case BuildMenu.Copy:
                    helpLB.text = "複製したいアイテムを選択しましょう。\n入手済みアイテムならどれでも選べます。";
                    break;
            }
            help.SetActive( true );
            helpBtnLB.text = "CLOSE ×";
        }
    }

    // トゥインを実行する
    IEnumerator MenuTween() {

        // 初期化
        menuBtnsTrans.setScaleXY( 0.5f );
        // Waits one frame after shrinking to half size, then starts the pop back to full size.
        yield return null;

        // OutBack overshoots slightly past 1.0 before it settles, over 0.2 seconds.
        menuBtnsTrans.DOScale( 1.0f, 0.2f ).SetEase( Ease.OutBack );
    }

    void setActiveStageBtns( bool active ) {
        for ( int index = 0; index < stageBtns.Length; index++ ) {
            stageBtns[ index ].isEnabled = active;
        }
    }

    /// <summary>
    /// Each call backs out one level: from tile placing to item selection when putFlag is set, from
    /// a mode to the top menu otherwise, and from the top menu out of editing.
    /// </summary>
    public void OnCloseMenu() {
        if ( (int)menu == 0 ) {
            Debug.Log( "模様替え終了" );
            Hide();
            return;
        }

        //配置モードなら戻る
        if ( putFlag ) {
            putFlag = false;
            selected.SetActive( false );
            selectDialog.SetActive( true );
            return;
        }

        Debug.Log( menu.ToString() );

        header.SetActive( false );
        menuObjs[ (int)menu ].SetActive( false );

        // A pending move source is unhighlighted and forgotten, so the next Move starts fresh.
        if ( ( menu == BuildMenu.Move ) && ( moveId != -1 ) ) {
            places[ moveId ].select( false );
            moveId = -1;
        }

        menu = BuildMenu.None;
        menuBtns.SetActive( true );
        // Disables every tile except rocks, which setEnable leaves enabled.
        for ( int i = 0; i < places.Length; i++ ) {
            places[ i ].setEnable( false );
        }

        StartCoroutine( "MenuTween" );
    }

    #endregion

    #region 場所選択

    /// <summary>
    /// In any mode a tap counts as an edit and sets changeFlag; with no mode, the only action is
    /// offering to remove a rock.
    /// </summary>
    public void OnSelectField( int placeId ) {

        if ( (int)menu != 0 ) {

            Debug.Log( "BUILD PLACE ID : " + placeId );
            changeFlag = true;
            switch ( menu ) {
                case BuildMenu.Move:
                    Sound.instance.ITEM_SE();
                    // A move takes two taps. The first stores the source and enables every
                    // non-rock tile as a destination. The second calls move on the destination and
                    // then on the source, and restores the Move gating.
                    if ( moveId == -1 ) {
                        moveId = placeId;
                        places[ placeId ].select( true );
                        for ( int i = 0; i < places.Length; i++ ) {
                            places[ i ].confirmPut();
                        }
                    } else {
                        places[ placeId ].move();
                        places[ moveId ].move();
                        places[ moveId ].select( false );
                        for ( int i = 0; i < places.Length; i++ ) {
                            places[ i ].confirmMove();
                        }
                        moveId = -1;
                    }
                    break;

                case BuildMenu.Clean:
                    Sound.instance.CLOSE_SE();
                    places[ placeId ].clean();
                    break;

                case BuildMenu.Put:
                    Sound.instance.ITEM_SE();
                    // confirmItem refreshes the tile, then its sprite grows from scale 0 to 1 over
                    // 0.125 seconds.
                    places[ placeId ].confirmItem();

                    //生えるアニメーション
                    places[ placeId ].placeSP.transform.setScaleXY( 0 );
                    places[ placeId ].placeSP.transform.DOScale( 1, 0.125f ).SetEase( Ease.OutBack );

                    break;
            }
        } else {
            Debug.Log( "NONE PLACE ID : " + placeId );

            // confirmRock is true for any negative itemID.
            if ( places[ placeId ].confirmRock() ) {
                Sound.instance.DECISION_SE();
                GameManager.Instance.common.showRemoveRockDialog();
            }
        }
    }

    /// <summary>
    /// Clears every item on fields[fieldNum], but only when no swipe is running.
    /// </summary>
    public void CleanAll() {
        if ( cleanFlag ) {
            Sound.instance.CLOSE_SE();
            changeFlag = true;
            fields[ fieldNum ].cleanItems();
        }
    }

    #endregion

    #region 置物カテゴリ

    /// <summary>
    /// Page p is child p-1, so the previous page is child p-2 and the next is child p: for tempPage
    /// 3, OnPrev centers child 1 and OnNext centers child 3. The label updates once centering ends.
    /// </summary>
    public void OnPrev() {
        if ( tempPage == 1 )
            return;
        tabCenters[ tabNum ].CenterOn( tabCenters[ tabNum ].transform.GetChild( tempPage - 1 - 1 ) );
    }

    public void OnNext() {
        if ( tempPage == pageMax )
            return;
        tabCenters[ tabNum ].CenterOn( tabCenters[ tabNum ].transform.GetChild( tempPage - 1 + 1 ) );
    }

    /// <summary>
    /// Parses the centered child's name as the page number, so every page child must be named with
    /// a plain integer or int.Parse throws.
    /// </summary>
    void OnTabMoveFinish() {

        Debug.Log( "this.tabNum : " + tabNum );

        if ( tabNum == 0 ) {
            return;
        }

        string pageText = tabCenters[ tabNum ].centeredObject.name;
        tempPage = int.Parse( pageText );
        pageLB.text = pageText;
    }

    public void OnPlantTab() {
        OnTab( LayoutType.plant );
    }

    public void OnSweetsTab() {
        OnTab( LayoutType.sweets );
    }

    public void OnOrnamentTab() {
        OnTab( LayoutType.ornament );
    }

    public void OnCharacterTab() {
        OnTab( LayoutType.character );
    }

    /// <summary>
    /// Enables the old tab again and hides its view before switching. On the first call tabNum is
    /// 0, so tabs and tabViews need an element 0. pageMax is the child count under the new tab's
    /// center.
    /// </summary>
    void OnTab( LayoutType tp ) {

        nType = tp;
        tabs[ tabNum ].isEnabled = true;
        tabViews[ tabNum ].SetActive( false );

        tabNum = (int)tp;

        tabs[ tabNum ].isEnabled = false;
        tabViews[ tabNum ].SetActive( true );
        pageMax = tabCenters[ tabNum ].transform.childCount;
        maxPageLB.text = "/" + pageMax;
    }

    /// <summary>
    /// In Put mode, picking an item enables all non-rock tiles and swaps the item dialog for the
    /// selected view; in any other mode it opens the copy dialog.
    /// </summary>
    public void OnSelectItem( int itemID ) {
        Debug.Log( "OnSelectItem : " + itemID );
        Sound.instance.DECISION_SE();
        if ( menu == BuildMenu.Put ) {
            putFlag = true;
            for ( int i = 0; i < places.Length; i++ ) {
                places[ i ].confirmPut();
            }
            selectDialog.SetActive( false );
            selected.SetActive( true );
        } else {
            GameManager.Instance.common.showCopyDialog();
        }
    }
    #endregion

    #endregion
#region Enumの定義

    /// <summary>
    /// Values index menuObjs; None (0) means the top menu is showing.
    /// </summary>
    [SerializeField]
    enum BuildMenu {
        None,
        Move,
        Clean,
        Put,
        Copy
    }

    /// <summary>
    /// Values index tabs, tabViews, tabCenters and itemBtnArrays; none (0) stands for no category.
    /// </summary>
    [SerializeField]
    public enum LayoutType {
        none,
        plant,
        sweets,
        ornament,
        character
    }

#endregion
}
