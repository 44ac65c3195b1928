/*
 * Fills a card display from integer ids. It sets level and grade labels, sprite names built from
 * the ids, and a row of stars whose count is clamped and whose root is moved left so the row stays
 * centred. SetSize scales the whole card on its own.
 */
using UnityEngine;

public class PrefabCard : MonoBehaviour
{
    public UISprite	spCardFrame;
    public UISprite spFrame1;
    public UISprite spTypeIcon;
    public UISprite	spAvatar;
    public UILabel	lbLevel;
    public UILabel	lbGrade;
    public Transform	tStarRoot;
    public UISprite[]	spStars;
    public float		centerX;
    public float		deltaX;

    public void SetCard(int		level
    ,	int star,int avatarId
    ,	int cardFrameId,int typeIconId
    ,	int frame1Id,int grade)
    {
        if (level < 1) {
            lbLevel.text = string.Empty;
        }
        else {
            lbLevel.text = "Lv." + level;
        }

        int starLen = spStars.Length;
        // Clamps star to 1 through spStars.Length, so the first star sprites are enabled (indices
        // 0 to n) and the rest are hidden.
        if (star < 1) {
            star = 1;
        }
        else if (star > starLen) {
            star = starLen;
        }

        int n = star - 1;
        // star のアクティブ化
        for (int i = 0; i < starLen; ++i) {
            var	s = spStars[i];
            if (n >= i) {
                s.enabled = true;
            }
            else {
                s.enabled = false;
            }

        }

        // 中心補正
        float x = (centerX - 0.5f * deltaX * n);
        // The root moves left by half of n times deltaX, e.g. centerX 0, deltaX 20 and 3 stars
        // give n 2 and x -20.
        float y = tStarRoot.localPosition.y;
        tStarRoot.localPosition = new Vector3(x, y);

        spAvatar.spriteName = avatarId.ToString();
        spCardFrame.spriteName = cardFrameId.ToString();
        spTypeIcon.spriteName = typeIconId.ToString();
        spFrame1.spriteName = frame1Id.ToString();
        // A grade below 1 leaves the label empty.
        lbGrade.text = grade < 1 ? string.Empty : "+" + grade.ToString();
    }

    /// <summary>
    /// サイズ変更
    /// </summary>
    public void SetSize(float alpha) {
        this.transform.localScale = new Vector3(alpha, alpha, alpha);
    }
}
