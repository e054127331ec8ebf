/// <summary>
/// Modes that set which paddles follow an input axis and which are steered by GameAI.
/// </summary>
public enum GAME_TYPE
{
    PLAYER_VS_PLAYER,
    PLAYER_VS_AI,
    AI_VS_AI
}
