/// <summary>
/// The machine's flow states; SlotMachine keeps a field of this type and names no state yet.
/// </summary>
public enum GameFlowState
{
}
