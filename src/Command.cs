using System;

public interface ICommand
{
    void Execute();
    void Cancel();
}

/// <summary>
/// A command made of two actions; either may be null.
/// </summary>
public class Command : ICommand
{
    Action execute;
    Action cancel;

    public Command(Action execute, Action cancel)
    {
        this.execute = execute;
        this.cancel = cancel;
    }

    public void Execute()
    {
        execute?.Invoke();
    }

    public void Cancel()
    {
        cancel?.Invoke();
    }
}
