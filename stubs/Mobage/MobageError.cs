// Stand-in for the platform SDK's error type, which the game only names as a parameter type.
public class MobageError
{
}
