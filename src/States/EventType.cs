namespace States
{
    /// <summary>
    /// Messages the state machines of creatures and civilians answer.
    /// </summary>
    public enum EventType
    {
        None,
        GameWin,
        GameOver,
        EnemyCall,
        PlayerShoot,
        EnemyBeHited,
        TargetDisappear,
        TargetDead,
        EnemyCome,
        EnemyTransferTarget,
        EnemyDie,
        PersonShout,
    }
}
