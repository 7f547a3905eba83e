// Shows the sprite only where the mask bound to texture slot 1 is opaque.
#extension GL_ARB_shading_language_420pack : require
uniform sampler2D ps_s0;
layout(binding = 1) uniform sampler2D ps_s1;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;

void main()
{
    float mask = texture2D(ps_s1, vTexCoord0.xy).a;
    gl_FragColor = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor * mask;
}
