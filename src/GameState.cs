/*
 * Base state holding an InGame_Imp; InGame.SetState calls Reset and InGame.MoveNext calls
 * MoveNext.
 */
using UnityEngine;

public abstract class GameState
{
    protected InGame_Imp _game;

    public abstract void Reset();
    public abstract void FixedMoveNext();
    public abstract void MoveNext();

    public GameState(InGame_Imp game)
    {
        _game = game;
    }
}
