/*
 * Shows a running score that counts up toward the real total after each AddScore, easing over at
 * most lerpTime seconds.
 */
using UnityEngine;

public class Score : MonoBehaviour 
{
	public TextMesh newscoreText;
	public Color textColour = Color.white;
	public Color incrementColour = Color.yellow;
	public ScoreEffect SE;	

	
	float lerpValue;
	float lerpRate;
	public float lerpTime = 2.0f; //secs for score counter to go up
	
	public float score;
	float currentTextScore;
	
	bool isIncrementing;

	public UI ui;
	
	// always sets to 0
	void Awake()
    {
    	score = 0.0f;
		currentTextScore = 0.0f;
		newscoreText.renderer.material.color = textColour;
		SetScoreText();
		isIncrementing = false;
		lerpRate = 1.0f/lerpTime;
    }

    // Update is called once per frame
    void Update()
    {
   		if(isIncrementing)
   		{
   			lerpValue += lerpRate * Time.deltaTime;
       		// Stops when lerpValue reaches 1 or the shown value is within 1 of the total; a
       		// lerpTime of 2 gives a rate of 0.5 per second.
       		if((lerpValue >= 1.0f) || ((score-currentTextScore)<=1))
       		{
       			lerpValue = 1.0f;
       			isIncrementing = false;
       		}
       	
       		// Each frame closes a growing fraction of the gap that remains.
       		currentTextScore = Mathf.Lerp(currentTextScore, score, lerpValue);
       		SetScoreText();
       }	
    }
    
    void SetScoreText()
    {
    	newscoreText.text = string.Format("{0}", (int)currentTextScore);
    }
    
    public void AddScore(float score)
    {
    	// Scores are ignored entirely while ui.HuntingtonSpecialcase is set, and gains over 50
    	// also start the ScoreEffect popup.
    	if (!ui.HuntingtonSpecialcase)
		{
			if(score > 50.0f)
			{
				SE.StartScore((int)score);
			}
			
			this.score += score;
			isIncrementing = true;
			lerpValue = 0.0f;
		}
    }
    public void Activate(bool a)
    {
    	newscoreText.active = a;
    }
}
