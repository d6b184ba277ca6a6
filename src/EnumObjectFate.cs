//! What happens to a broken object once its lifetime is over.
public enum EnumObjectFate
{
    DestroyWhenDone,
    ResetAndHide,
    DoNothing
}
