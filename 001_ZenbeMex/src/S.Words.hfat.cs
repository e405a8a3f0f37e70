/*
 * Contract that applies configuration to a ZenbeMex DocumentBuilder.
 */
using ZenbeMex;

internal interface IBuilderConfigurer
{
  void Configure(DocumentBuilder builder);
}
