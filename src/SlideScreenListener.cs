/*
 * Detects a quick swipe on this object and reports it as one of eight directions. A press resets
 * the totals, and each drag delta is added to running X and Y sums. Once the summed distance
 * exceeds m_SlideMinDistance, the direction is computed and, if this happens within m_SlideMaxTime
 * of the press, sent to the callback bound by BindSlideScreenEvent.
 */
using UnityEngine;
using LuaInterface;

//监听 上下左右滑屏
public class SlideScreenListener : MonoBehaviour {
	
	public delegate void OnSlideScreen( int slideEvent );
	public float m_SlideMinDistance;
	public float m_SlideMaxTime;
	public float m_XY_Scale;
	private Vector2[] m_SlideSimpleArray;
	private int m_SlideSimpleMaxSize = 100;
	private int m_CurSimpleSize = 0;
	private float m_StartSlideTime = 0;
	private float m_SumX = 0;
	private float m_SumY = 0;
	private const float epsilon = 0.001f;
	private OnSlideScreen m_OnSlideScreen;
	
	public const int SLIDE_2_TOP = 1;
	public const int SLIDE_2_TOP_LEFT = 2;
	public const int SLIDE_2_LEFT = 3;
	public const int SLIDE_2_BOTTOM_LEFT = 4;
	public const int SLIDE_2_BOTTOM = 5;
	public const int SLIDE_2_BOTTOM_RIGHT = 6;
	public const int SLIDE_2_RIGHT = 7;
	public const int SLIDE_2_TOP_RIGHT = 8;
	
	void Awake() {
		UIEventListener.Get (gameObject).onPress += MyOnPress;
		UIEventListener.Get (gameObject).onDrag += MyOnDrag;
		if( m_SlideSimpleArray == null ) {
			m_SlideSimpleArray = new Vector2[ m_SlideSimpleMaxSize ];
		}
	}
	
	public void BindSlideScreenEvent( object ssed, float minDistance = 75.0f, float maxTime = 0.5f, float xyScale = 2.0f ) {
		m_SlideMinDistance = minDistance;
		m_SlideMaxTime = maxTime;
		// The scale is kept at least 1; larger values widen the range of angles treated as
		// diagonal.
		m_XY_Scale = xyScale < 1.0f ? 1.0f : xyScale;
		if (ssed is LuaFunction)
		{
			// The event code is passed to Lua as a double.
			m_OnSlideScreen = (slideEvent) => {
				((LuaFunction)ssed).Call((double)slideEvent);
			};
		}
		else
		{
			m_OnSlideScreen = ssed as OnSlideScreen;
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void MyOnPress(GameObject go, bool state) {
		if( state ) {	
			StartSimple();
		}
	}
	
	private void MyOnDrag(GameObject go, Vector2 delta) {
		CheckSlideScreen( delta );
	}

	private void ResetSimple() {
		m_CurSimpleSize = 0;
		m_SumX = 0;
		m_SumY = 0;
		m_toggle = false;
	}
	
	private void StartSimple() {
		m_StartSlideTime = Time.time;
		ResetSimple();
	}
	
	private bool m_toggle = false;
	private void CheckSlideScreen( Vector2 delta ) {
		if( m_toggle ) {
			return;
		}
		// At most 100 deltas are stored; after that, further drag deltas no longer change the
		// sums.
		if( m_CurSimpleSize < m_SlideSimpleMaxSize ) {
			m_SlideSimpleArray[ m_CurSimpleSize ] = delta;
			m_SumX += delta.x;
			m_SumY += delta.y;
			++ m_CurSimpleSize;
		}
		// Comparing squared lengths avoids a square root; with the default 75, sums of (60, 50)
		// give 6100 > 5625 and trigger.
		if( ( m_SumX * m_SumX + m_SumY * m_SumY ) > ( m_SlideMinDistance * m_SlideMinDistance ) ) {
			if( ( Time.time - m_StartSlideTime ) < m_SlideMaxTime ) {
				int ev = ComputeSlideEvent();
				oss( ev );
			}
			// Set even when the swipe was too slow, so each press is judged once and a slow drag
			// sends no event.
			m_toggle = true;
		}
	}
	
	private int ComputeSlideEvent() {
		// For example, with scale 2 and sums (60, 50), 120 is not below 50 and 100 is not below
		// 60, so the swipe is diagonal; k and X are both positive, giving SLIDE_2_TOP_RIGHT.
		if( ( m_SumX > -epsilon && m_SumX < epsilon ) || ( Mathf.Abs( m_SumX * m_XY_Scale ) < Mathf.Abs( m_SumY ) ) ) //x == 0 ||差值随 m_XY_Scale 而变化
		{
			return m_SumY > 0 ? SLIDE_2_TOP : SLIDE_2_BOTTOM;
		} else if( ( m_SumY > -epsilon && m_SumY < epsilon ) || ( Mathf.Abs( m_SumY * m_XY_Scale ) < Mathf.Abs( m_SumX ) ) ) //y == 0 ||差值随 m_XY_Scale 而变化
		{
			return m_SumX > 0 ? SLIDE_2_RIGHT : SLIDE_2_LEFT;
		} else //计算斜率
		{
			float k = m_SumY / m_SumX;
			if( k > 0 ) {
				return m_SumX > 0 ? SLIDE_2_TOP_RIGHT : SLIDE_2_BOTTOM_LEFT;
			} else {
				return m_SumX > 0 ? SLIDE_2_BOTTOM_RIGHT : SLIDE_2_TOP_LEFT;
			}
		}
	}	
	
	private void oss( int se ) {
		Debug.Log( ">>>>>>>>>oss slide event = " + se );
		if( m_OnSlideScreen != null ) {
			m_OnSlideScreen( se );	
		}
	}
}
