namespace ArrangeV3.UtilitiesX
{
	/// <summary>
	/// The extension form of the <see cref="Arguments"/> checks, so a check can read <c>value.IsNotNull("name")</c>.
	/// </summary>
	public static class ArgumentsExtensions
	{
		public static string IsNotNullOrEmpty(this string argument, string argumentName)
		{
			return Arguments.IsNotNullOrEmpty(argument, argumentName);
		}

		public static T IsNotNull<T>(this T argument, string argumentName)
		{
			return Arguments.IsNotNull(argument, argumentName);
		}
	}
}
