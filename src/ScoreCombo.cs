/*
 * Plain pair of a score and a combo count, with a readable ToString.
 */
using UnityEngine;

public class ScoreCombo {
	
	public int score;
	public int combo;
	
	public ScoreCombo(int score, int combo){
		this.score = score;
		this.combo = combo;
	}
	
	public override string ToString(){
		return "score: " + score + ", combo: " + combo;
	}
}
