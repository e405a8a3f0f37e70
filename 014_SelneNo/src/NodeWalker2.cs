/*
 * Validates a node against a JSON schema by reading it to the end through a ValidationRun, with an
 * optional handler that receives validation errors. IsValid attaches a handler that clears a flag
 * on any error, and TryValidate attaches one that collects every message. The run is disposed even
 * when reading throws.
 */
using System;
using System.Collections.Generic;

[MarkerAttribute4]
internal static class NodeWalker2
{
	[MarkerAttribute4]
	public static bool IsValid(Node node, JsonSchemaNode schema)
	{
		ValidityFlag flag = new ValidityFlag();
		flag.isValid = true;
		Walk(node, schema, flag.MarkInvalid);
		return flag.isValid;
	}

	[MarkerAttribute4]
	public static bool TryValidate(Node node, JsonSchemaNode schema, out IList<string> list)
	{
		ErrorCollector collector = new ErrorCollector();
		collector.errors = new List<string>();
		Walk(node, schema, collector.CollectError);
		list = collector.errors;
		// True only when no message was collected.
		return list.Count == 0;
	}

	[MarkerAttribute4]
	public static void Walk(Node node, JsonSchemaNode schema)
	{
		Walk(node, schema, null);
	}

	[MarkerAttribute4]
	public static void Walk(Node node, JsonSchemaNode schema, ChangeHandler handler)
	{
		ArgumentGuard.RequireNotNull(node, StringTable.GetString(1522557450));
		ArgumentGuard.RequireNotNull(schema, StringTable.GetString(1523567872));
		ValidationRun run = new ValidationRun(node.CreateReader());
		try
		{
			run.SetSchema(schema);
			if (handler != null)
			{
				run.AddValidationHandler(handler);
			}
			// Each Read advances the run and raises any errors through the handler; reading is the
			// whole job, so the loop body is empty.
			do
			{
			}
			while (run.Read());
		}
		finally
		{
			((IDisposable)run).Dispose();
		}
	}

	private sealed class ErrorCollector
	{
		public IList<string> errors;

		internal void CollectError(object sender, ExceptionEventArgs args)
		{
			errors.Add(args.GetMessage());
		}
	}

	private sealed class ValidityFlag
	{
		public bool isValid;

		internal void MarkInvalid(object sender, ExceptionEventArgs args)
		{
			isValid = false;
		}
	}
}
