/*
 * Collects the full names of public classes in the current project that list DataRepeaterRow as a
 * direct base, so the template dialog can offer them.
 */
using System.Collections;
using EnvDTE;

namespace LanteRia.Components.WindowsUI
{
	internal sealed class DesignerHelpers
	{
		private DesignerHelpers() {}
		
		public static ArrayList GetDataRepeaterClasses(ProjectItem currentProject)
		{
			ArrayList dataRepeaterClasses = new ArrayList();
			Project project = currentProject.ContainingProject;
			// Only top-level project items are scanned, and only classes declared directly in a
			// top-level namespace. Items in folders, nested classes and classes that derive from
			// DataRepeaterRow through another class are not found.
			foreach (ProjectItem projectItem in project.ProjectItems)
			{
				FileCodeModel codeModel = projectItem.FileCodeModel;
				if (codeModel != null)
				{
					CodeElements codeElements = codeModel.CodeElements;
					if (codeElements != null)
					{
						foreach (CodeElement codeElement in codeElements)
						{
							if (codeElement is CodeNamespace)
							{
								CodeNamespace codeNamespace = (CodeNamespace)codeElement;
								foreach (CodeElement member in codeNamespace.Members)
								{
									if (member.Kind == vsCMElement.vsCMElementClass)
									{
										CodeClass codeClass = (CodeClass)member;
										if (codeClass.Access == vsCMAccess.vsCMAccessPublic)
										{
											foreach (CodeElement baseClass in codeClass.Bases)
											{
												if (baseClass.FullName == typeof(DataRepeaterRow).FullName)
												{
													dataRepeaterClasses.Add(codeClass.FullName);
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return dataRepeaterClasses;
		}

	}
}
