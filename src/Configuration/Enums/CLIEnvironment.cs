/*
 * The five environments IConfigurationService.SetEnvironment can store as the CLI's target.
 */
namespace RequestMiddleware.Cli.Configuration.Enums
{
    public enum CLIEnvironment
    {
        Production,
        QA,
        Stage,
        Integration,
        Partners
    }
}
