/// <summary>
/// Declares the agent property and font size enums, each numbered from 0.
/// </summary>
public enum AgentProperty { duration, match, goal, assist, signing }

public enum FontSize { S, M, L }
