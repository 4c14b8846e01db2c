// The machine's flow states; SlotMachine keeps a field of this type and names no state yet.
public enum GameFlowState
{
}
