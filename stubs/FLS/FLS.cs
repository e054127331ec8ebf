// Replaces the FLS fuzzy-logic library (namespaces FLS and FLS.Rules) with only the members that
// GameAI calls: triangle sets, rules of joined conditions, min/max inference and a centroid answer.
using System;
using System.Collections.Generic;
using System.Linq;
using FLS.Rules;

namespace FLS
{
    public class MembershipFunction
    {
        public string Name;
        public double A, B, C;

        // Rises from 0 at A to 1 at B and falls to 0 at C; a side of no width is a straight edge.
        public double Fuzzify(double x)
        {
            if (x < A || x > C) return 0;
            if (x == B) return 1;
            return x < B ? (x - A) / (B - A) : (C - x) / (C - B);
        }
    }

    public class MembershipFunctionCollection : List<MembershipFunction>
    {
        public MembershipFunction AddTriangle(string name, double a, double b, double c)
        {
            var f = new MembershipFunction { Name = name, A = a, B = b, C = c };
            Add(f);
            return f;
        }
    }

    public class LinguisticVariable
    {
        public string Name;
        public MembershipFunctionCollection MembershipFunctions = new MembershipFunctionCollection();
        public LinguisticVariable(string name) { Name = name; }
        public FuzzyCondition Is(MembershipFunction set) => new FuzzyCondition(new List<(LinguisticVariable, MembershipFunction)> { (this, set) });
    }

    public interface IFuzzyEngine
    {
        RuleCollection Rules { get; }
        double Defuzzify(object inputs);
    }

    public class FuzzyEngineFactory
    {
        public IFuzzyEngine Default() => new FuzzyEngine();
    }

    class FuzzyEngine : IFuzzyEngine
    {
        const int Steps = 1000;
        public RuleCollection Rules { get; } = new RuleCollection();

        // Each rule's output set is cut at its least condition membership, the cut sets are joined
        // by their maximum, and the answer is that shape's centroid (NaN where no rule fires).
        public double Defuzzify(object inputs)
        {
            var values = inputs.GetType().GetProperties().ToDictionary(p => p.Name, p => Convert.ToDouble(p.GetValue(inputs)), StringComparer.OrdinalIgnoreCase);
            var cuts = Rules.Select(r => (set: r.Conclusion.Terms[0].Set, strength: r.Conditions.Terms.Min(c => c.Set.Fuzzify(values[c.Variable.Name])))).ToList();
            List<MembershipFunction> sets = Rules[0].Conclusion.Terms[0].Variable.MembershipFunctions;
            double min = sets.Min(s => s.A), max = sets.Max(s => s.C), sum = 0, weighted = 0;
            for (int i = 0; i <= Steps; i++)
            {
                double x = min + (max - min) * i / Steps;
                double mu = cuts.Max(c => Math.Min(c.strength, c.set.Fuzzify(x)));
                sum += mu;
                weighted += mu * x;
            }
            return weighted / sum;
        }
    }
}

namespace FLS.Rules
{
    public class FuzzyCondition
    {
        internal readonly List<(LinguisticVariable Variable, MembershipFunction Set)> Terms;
        internal FuzzyCondition(List<(LinguisticVariable, MembershipFunction)> terms) { Terms = terms; }
        public FuzzyCondition And(FuzzyCondition other) => new FuzzyCondition(Terms.Concat(other.Terms).ToList());
    }

    public class FuzzyRule
    {
        internal FuzzyCondition Conditions, Conclusion;
        public FuzzyRule Then(FuzzyCondition conclusion) { Conclusion = conclusion; return this; }
    }

    public static class Rule
    {
        public static FuzzyRule If(FuzzyCondition condition) => new FuzzyRule { Conditions = condition };
    }

    public class RuleCollection : List<FuzzyRule>
    {
        public void Add(params FuzzyRule[] rules) => AddRange(rules);
    }
}
