/*
 * Fills one score-table row: the id is padded to at least two digits, so 3 shows as "03", and
 * score and combo are shown as plain integers.
 */
using UnityEngine;

public class ScoreComboListItem : MonoBehaviour {

	public exSpriteFont idText;
	public exSpriteFont scoreText;
	public exSpriteFont comboText;
	public EX2D_Button twitterButton;
	
	public void setValue( int id, int score, int combo ){
		idText.text = string.Format("{0:d2}",id);
		scoreText.text = string.Empty + score;
		comboText.text = string.Empty + combo;
	}
}
