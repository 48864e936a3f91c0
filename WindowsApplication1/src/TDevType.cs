/// <summary>
/// Lists ten device types, valued 0 through 9 in declaration order.
/// </summary>
enum TDevType
{
    X,
    Y,
    M,
    A,
    T,
    C,
    D,
    P,
    I,
    N
};
