/*
 * Rotates or flips a target transform by touch. setRotateTarget moves the handle onto the target
 * and parents the target under it. After that, Down, Press and Up turn each gesture into either a
 * rotation or a single flip. A rotation starts when the pointer sweeps more than 45° around the
 * handle while at least 2 units from its center. A flip happens when the pointer stays within 45°
 * and within 1 unit of the center. When a rotation is released, it snaps to the nearest multiple
 * of 90°.
 */
using UnityEngine;

using DG.Tweening;


public class Circle : TouchAction {

    //- - - - - - - - - - - - - - - - - - -
    // モード
    //- - - - - - - - - - - - - - - - - - -
    [SerializeField]
    Transform targetTrans;

    [SerializeField]
    bool reverseFlag,rollFlag,directionX;

    //- - - - - - - - - - - - - - - - - - -
    // シミュレート
    //- - - - - - - - - - - - - - - - - - -
    [HideInInspector]
    float rotate,fixRotate,diffRotate,distance,scale;

    //============================
    // 外部利用メソッド
    //============================
    public void setCircle( int type , Transform target )
    {
        gameObject.SetActive( true );
        targetTrans = target;
        // 種類
        switch( type )
        {
            // サークル
            case 1:
                break;

            // 矩形
            case 2:
                break;
            // ボタン
            case 0:
                break;
        }
        // サークルが近くなるように移動
        transform.setPosition2D( target.position );
    }

    //============================
    // TouchActionからの継承
    //============================
    public override void Down( Vector2 point ){
        // Stores the start angle and its offset from the handle's current z rotation, so a
        // rotation keeps the grabbed point under the finger.
        reverseFlag = false;
        rollFlag = false;
        rotate = getAngle( point );
        fixRotate = rotate;
        diffRotate = rotate - transform.eulerAngles.z;
    }


    public override void Press( Vector2 point )
    {
        // A flip ends the gesture; further moves are ignored until the next Down.
        if ( reverseFlag ) {
            return;
        }

        rotate = getAngle(point);

        // すでに回転済みなら回転を続ける
        if( rollFlag ){
            setAngleZ( rotate - diffRotate );
            return;
        }

        distance = Vector2.Distance( transform.position , point );

        // DeltaAngle handles wraparound, so 170° and -170° differ by 20°.
        if( Mathf.Abs( Mathf.DeltaAngle( rotate , fixRotate )) > 45 )
        {
            // Swept far enough but still too close to the center: keep waiting.
            if( distance < 2f ) {
                return;
            } else {
                rollFlag = true;
            }
        }
        else
        {
            // Not swept far enough and more than 1 unit out: keep waiting.
            if( distance > 1f ) {
                return;
            } else {
                reverseFlag = true;
                if( directionX ) {
                    ReverseX();
                } else {
                    ReverseY();
                }
            }
        }
    }

    public override void Up(){
        if ( !reverseFlag ) {
            AdjustAngle();
        }
    }

    //============================
    // 外部利用メソッド
    //============================
    public void setRotateTarget( Transform target , Vector2 point ){
        targetTrans = target;
        transform.position = target.position;
        // Parenting makes the target follow the handle's position.
        targetTrans.parent = transform;
        gameObject.SetActive( true );
    }

    public void resetTarget(){
        gameObject.SetActive( false );
    }

    /// <summary>
    /// Tweens the x scale to its negation over 0.25 seconds, mirroring the target whichever way it
    /// faces.
    /// </summary>
    public void ReverseX(){
        scale = targetTrans.localScale.x;

        if( scale < 0f ) {
            targetTrans.DOScaleX( -scale , 0.25f );
        } else {
            targetTrans.DOScaleX( -scale , 0.25f );
        }
    }
    public void ReverseY(){
        scale = targetTrans.localScale.y;
        if( scale < 0f ) {
            targetTrans.DOScaleY( -scale , 0.25f );
        } else {
            targetTrans.DOScaleY( -scale , 0.25f );
        }
    }

    /// <summary>
    /// Sets the handle and the target to the same absolute z angle.
    /// </summary>
    public void setAngleZ( float angle ){
        transform.setRotateZ( angle );
        targetTrans.setRotateZ( angle );
    }

    //============================
    // 内部利用メソッド
    //============================
    float getAngle( Vector2 vec ){
        // Angle of the point around the handle's center, in degrees from -180 to 180.
        return Mathf.Atan2( 
              vec.y - transform.position.y , 
              vec.x - transform.position.x ) * Mathf.Rad2Deg;
    }

    void AdjustAngle(){
        // eulerAngles.z runs from 0 to 360, so 130 rounds to 90, 140 to 180 and 350 to 360.
        setAngleZ(Mathf.Round( transform.eulerAngles.z/90 ) * 90);
    }
}
