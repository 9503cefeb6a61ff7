namespace CompleteProject
{
    /// <summary>
    /// The kinds of round that GameManager can run.
    /// </summary>
    public enum PlayMode
    {
        Quickplay,
        Options,
        FillSign,
        FillNumber,
        SmallLarge,
        EvenOdd,
        SquareCube,
        AscDsc,
        Ques1min
    }
}
