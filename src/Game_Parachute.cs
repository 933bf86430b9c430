/*
 * Gives a bonus for a parachute using the shared game state. While lives are two or fewer it
 * restores a life; otherwise, on early levels, it sometimes adds time; otherwise it adds a score
 * that rises with the level.
 */
using UnityEngine;

public class Game_Parachute
{
	public Game_Parachute(){}

	public void CalculateBonus(Game_MainGame.MoleData _mole)
	{
		if(Game.m_pInstance.MainGame.GameDetails.Lives <= 2)
		{
			Game.m_pInstance.MainGame.GameDetails.Lives++;
			Game.m_pInstance.MainGame.GameDetails.UpdateLives();
			return;
		}
		
		
		int iLevel = Game.m_pInstance.MainGame.GameDetails.Level;

		// With int arguments Random.Range leaves out the upper bound, so 25 of the 100 values (75
		// to 99) pass. That gives a one-in-four chance of time instead of score, and only for
		// level indices 0 to 5.
		if(iLevel <= 5 && UnityEngine.Random.Range(0,100) >= 75)
		{
			Game.m_pInstance.MainGame.GameDetails.ModifyTime(1.0d);
			return;
		}
		
		switch(iLevel)
		{
		case 0://level 1
		case 1://level 2
			Game.m_pInstance.MainGame.GameDetails.Score += 2;
			break;
		case 2://level 3
		case 3://level 4
			Game.m_pInstance.MainGame.GameDetails.Score += 5;
			break;
		case 4://level 5
		case 5://level 6
			Game.m_pInstance.MainGame.GameDetails.Score += 10;
			break;
		case 6://level 7
		case 7://level 8
			Game.m_pInstance.MainGame.GameDetails.Score += 20;
			break;
		case 8://level 9
		case 9://level 10
			Game.m_pInstance.MainGame.GameDetails.Score += 30;
			break;
		// Level index 10 and above, and any negative index, gets 50.
		default:
			Game.m_pInstance.MainGame.GameDetails.Score += 50;
			break;
		}
	}
	
	public bool CheckIfWeShouldChangeToParachute()
	{
		return false;
	}
	
	
	public bool CheckIfParachuteAllowed()
	{
		// Uses the same limit as the life branch of CalculateBonus (below 3 is the same as at most
		// 2), so a true result means that branch will add a life if lives don't change in between.
		if(Game.m_pInstance.MainGame.GameDetails.Lives < 3)
			return true;
		
		return false;
	}
}
