using System;
using System.IO;
using System.Reflection;
using Xunit;

public class ProgramTests
{
	// Runs verify_code's own Main and returns what it printed.
	static string Run(params string[] args)
	{
		var output = new StringWriter();
		Console.SetOut(output);
		Assembly.Load("verify_code").EntryPoint.Invoke(null, new object[] { args });
		return output.ToString().Trim();
	}

	// No key that passes can be made here: a well-formed KEY that is not CODE's signature must fail.
	[Fact]
	public void KeyThatIsNotTheSignatureFails()
	{
		Assert.Equal("FAIL", Run("-c", "CODE", "-k", new string('A', 128)));
	}

	[Theory]
	[InlineData("-k", "CODE", "-c", "CODE")]
	[InlineData("-c", "CODE", "-x", "CODE")]
	[InlineData("-c", "CODE")]
	[InlineData("-c", "CODE", "-k", "ABCDEF")]
	public void WrongArgumentsFail(params string[] args)
	{
		Assert.Equal("FAIL", Run(args));
	}
}
