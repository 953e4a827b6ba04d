/*
 * Checks that environment set stores a known name, which get reads back, and that QA adds a block
 * marked Internal. An unknown name is refused with a non-zero exit, and the stored environment
 * stays Integration.
 */
using Xunit;

namespace RequestMiddleware.Cli.Tests;

public class EnvironmentTests : CliTest
{
    [Fact]
    public void SetQA_IsReadBackAndAddsTheQABlock()
    {
        Assert.Equal(0, (Run("environment", "set", "QA")).ExitCode);

        Assert.Equal("QA", (Output("environment", "get")).Trim());
        var config = StoredConfig();
        Assert.Equal("QA", (string?)config["Environment"]);
        Assert.True((bool)config["QA"]!["Internal"]!);
        Assert.NotNull(config["QA"]!["Supplier"]);
    }

    [Fact]
    public void SetUnknownEnvironment_IsRefusedAndKeepsTheStoredOne()
    {
        var (exitCode, output) = Run("environment", "set", "Nowhere");

        Assert.NotEqual(0, exitCode);
        Assert.Contains("Cannot parse argument 'Nowhere'", output);
        Assert.Equal("Integration", (Output("environment", "get")).Trim());
    }
}
